// The stand-in for the Unity engine: Graphic, the base of the UI parts that show something. It
// holds its colour and material and draws nothing.
namespace UnityEngine.UI
{
    // As in Unity, a UI part lives on a RectTransform.
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
