// The stand-in for the Unity engine: RawImage, a texture shown as it is.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
