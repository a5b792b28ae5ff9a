// The stand-in for the Unity engine: Renderer and MeshRenderer. They hold their materials and
// draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        bool ownMaterial;
        // Not copied by Instantiate: a copy is seen anew.
        [System.NonSerialized] bool seen;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new Material[] { value }; ownMaterial = false; }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    Material[] own = (Material[])sharedMaterials.Clone();
                    own[0] = new Material(own[0]);
                    sharedMaterials = own;
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }

        // Seen when the centre of its box is in the main camera's view; nothing else hides it.
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null)
                {
                    return false;
                }
                Vector3 p = cam.WorldToScreenPoint(bounds.center);
                Rect r = cam.pixelRect;
                return p.z > 0f && p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
            }
        }

        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        // Each frame: when it comes into or goes out of the main camera's view, its object's scripts
        // get OnBecameVisible or OnBecameInvisible.
        internal override void EngineUpdate()
        {
            bool visible = isVisible;
            if (visible != seen)
            {
                seen = visible;
                gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        // The world box around the mesh of the MeshFilter beside it (a point at the object without one).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null || filter.sharedMesh.vertices.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 min = transform.TransformPoint(filter.sharedMesh.vertices[0]);
                Vector3 max = min;
                foreach (Vector3 v in filter.sharedMesh.vertices)
                {
                    Vector3 p = transform.TransformPoint(v);
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
