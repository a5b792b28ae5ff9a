// The stand-in for the Unity engine: components, and the messages (Awake, OnEnable, Start...) they receive.
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, live, started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return owner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, null, options);
        }

        // Called once a frame after Update for each live component; engine components override it.
        internal virtual void EngineUpdate()
        {
        }

        // Live: on an active object in the scene and, for a Behaviour, enabled.
        internal virtual bool WantsLive()
        {
            return owner.inScene && owner.activeInHierarchy && !destroyed;
        }

        // Sends Awake the first time the object is active, then OnEnable/OnDisable as liveness changes.
        internal void Refresh()
        {
            if (!awoken && owner.inScene && owner.activeInHierarchy && !destroyed)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            bool want = WantsLive();
            if (want == live)
                return;
            live = want;
            Messages.Call(this, want ? "OnEnable" : "OnDisable");
            if (!want && this is MonoBehaviour && !owner.activeInHierarchy)
                Host.StopCoroutines((MonoBehaviour)this);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (owner != null && awoken)
                    Refresh();
            }
        }

        internal override bool WantsLive()
        {
            return isEnabled && base.WantsLive();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield now; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Resume();
            return c;
        }
    }
}
