// The stand-in for the Unity engine: Sprite, an image known by its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
