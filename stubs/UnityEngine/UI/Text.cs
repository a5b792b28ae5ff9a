// The stand-in for the Unity engine: Text, a label that holds its string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
