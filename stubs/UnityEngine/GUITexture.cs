// The stand-in for the Unity engine: the old GUI elements. A GUITexture holds its texture, colour
// and place on the screen and draws nothing.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }
}
