// The stand-in for the Unity engine: RectTransform (a Transform with a size and anchors, for UI objects).
namespace UnityEngine
{
    /// <summary>
    /// Places its pivot against the parent's rectangle and gives its corners, using sizeDelta as
    /// the whole size, unlike Unity, which adds the parent's span between stretched anchors.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 pivot = new Vector2(0.5f, 0.5f);

        // The pivot's offset from the anchor point in the parent's rectangle.
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 a = AnchorPoint();
                return new Vector2(localPosition.x - a.x, localPosition.y - a.y);
            }
            set
            {
                Vector2 a = AnchorPoint();
                localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector3(p.x, p.y, localPosition.z);
            }
            set
            {
                Vector2 a = AnchorPoint();
                localPosition = new Vector3(value.x + a.x, value.y + a.y, value.z);
            }
        }

        Vector2 AnchorPoint()
        {
            RectTransform p = parentTransform as RectTransform;
            if (p is null)
                return new Vector2(0, 0);
            // This uses the anchors' midpoint, unlike Unity, which weights them by this
            // rectangle's pivot.
            float ax = (anchorMin.x + anchorMax.x) / 2, ay = (anchorMin.y + anchorMax.y) / 2;
            return new Vector2((ax - p.pivot.x) * p.sizeDelta.x, (ay - p.pivot.y) * p.sizeDelta.y);
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y;
            float x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
            fourCornersArray[0] = TransformPoint(new Vector3(x0, y0, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(x0, y1, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(x1, y1, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(x1, y0, 0));
        }
    }
}
