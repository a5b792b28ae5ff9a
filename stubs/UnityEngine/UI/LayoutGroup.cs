// The stand-in for the Unity engine: the horizontal and vertical layout groups. They hold their
// spacing; nothing is laid out.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
