// The stand-in for the Unity engine: the GameObject and the components it holds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool inScene, keepOnLoad;
        internal bool isActive = true;

        /// <summary>
        /// Any int is kept here; Unity's layer setter rejects values outside 0 to 31 with an error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag not defined in its tag list is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            inScene = !Host.loadingAsset;
            Attach(new Transform());
            if (inScene)
                Host.objects.Add(this);
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return isActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                    if (!t.owner.isActive)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (isActive == value)
                return;
            isActive = value;
            RefreshTree();
        }

        // Sends Awake/OnEnable/OnDisable down the tree after activity changed.
        internal void RefreshTree()
        {
            if (!inScene || destroyed)
                return;
            foreach (Component c in components.ToArray())
                c.Refresh();
            foreach (Transform child in transformComponent.children.ToArray())
                child.owner.RefreshTree();
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            if (c is Transform)
            {
                transformComponent = (Transform)c;
                components.Insert(0, c);
            }
            else
                components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds the components that [RequireComponent] names first; Awake and OnEnable run now if active.
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformComponent is RectTransform))
                    transformComponent.ReplaceWith(new RectTransform());
                return transformComponent;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) == null)
                        AddComponent(needed);
            // No [DisallowMultipleComponent] check is made, so a second such component is added
            // here; Unity refuses it and logs an error.
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (inScene)
                c.Refresh();
            return c;
        }

        public Component AddComponent(string className)
        {
            Type type = Host.FindType(className);
            return type == null ? null : AddComponent(type);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type)
                        return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        // Searches this object and its children, depth first, on active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transformComponent.children)
            {
                T found = child.owner.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transformComponent.children)
                child.owner.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!t.owner.activeInHierarchy)
                    continue;
                T found = t.owner.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // Calls the named method on every component of an active object, disabled ones too.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!inScene || !activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in components.ToArray())
                received |= Messages.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // The active object with this name, or at this path ("a/b") from a root object.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Host.objects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (parts.Length == 1)
                    return go;
                if (go.transform.parent != null)
                    continue;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }
}
