// The stand-in for the Unity engine: TextMesh, a text in the world that holds its string, size and
// colour.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
        public Color color = Color.white;
    }
}
