// The stand-in for the Unity engine: Unity 4's shortcut properties (gameObject.renderer...) and CreatePrimitive.
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Capsule = 1
    }

    public partial class Component
    {
        public AudioSource audio { get { return owner.audio; } }
        public Camera camera { get { return owner.camera; } }
        public Collider collider { get { return owner.collider; } }
        public GUITexture guiTexture { get { return owner.guiTexture; } }
        public ParticleSystem particleSystem { get { return owner.particleSystem; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }
    }

    public sealed partial class GameObject
    {
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        // A mesh object with a renderer (without the collider Unity would add: nothing here needs it).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // The filter is left with no mesh, whereas Unity's CreatePrimitive fills it with the
            // primitive's built-in mesh.
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }
}
