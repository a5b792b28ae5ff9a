// The stand-in for the Unity engine: Button. The scripts only find it and switch it on and off;
// what a click does is in their own pointer handlers.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
