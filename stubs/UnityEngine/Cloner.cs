// The stand-in for the Unity engine: Instantiate's deep copy of an object tree. Like Unity it copies what Unity
// would serialize: a script's public fields (not [NonSerialized]) of serializable types, and every field of an
// engine component; references into the copied tree point into the copy, others stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // IsNotSerialized, IsSerializable: [NonSerialized] and [Serializable] as Unity reads them

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        public static Object Clone(Object original, Action<Transform> place)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> components = new List<Component>();
            bool wasLoading = Host.loadingAsset;
            GameObject root;
            Host.loadingAsset = true;
            try
            {
                root = CopyTree(go, null, map, components);
            }
            finally
            {
                Host.loadingAsset = wasLoading;
            }
            root.name = go.name + "(Clone)";
            foreach (Component c in components)
                CopyFields(c, (Component)map[c], map);
            if (place != null)
                place(root.transform);
            if (!wasLoading)
                AddToScene(root);
            return (Object)map[original];
        }

        // Puts a tree made while loading into the scene: Awake and OnEnable run for its active objects.
        public static void AddToScene(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            foreach (GameObject g in tree)
            {
                g.inScene = true;
                Host.objects.Add(g);
            }
            root.RefreshTree();
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
                Collect(child.owner, tree);
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map, List<Component> components)
        {
            GameObject to = new GameObject(from.name);
            to.layer = from.layer;
            to.tag = from.tag;
            to.isActive = from.isActive;
            if (from.transform is RectTransform)
                to.AddComponent(typeof(RectTransform));
            to.transform.CopyLocal(from.transform);
            if (parent != null)
            {
                to.transform.parentTransform = parent;
                parent.children.Add(to.transform);
            }
            map[from] = to;
            foreach (Component c in from.components)
            {
                Component made = c is Transform ? to.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                    to.Attach(made);
                map[c] = made;
                components.Add(c);
            }
            foreach (Transform child in from.transform.children)
                CopyTree(child.owner, to.transform, map, components);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour)
                ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
            for (Type t = from.GetType(); t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyDeclared(t, from, to, map);
        }

        static void CopyDeclared(Type t, object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                object value;
                if (Copied(f) && TryCopy(f.GetValue(from), f.FieldType, f.DeclaringType.Assembly == engine, map, out value))
                    f.SetValue(to, value);
            }
        }

        static bool Copied(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral)
                return false;
            if (f.DeclaringType.Assembly == engine)
                return true;
            // Script fields are copied only when public, so a private field marked
            // [SerializeField] keeps the new object's own value here, while Unity copies it.
            return f.IsPublic && !f.IsInitOnly && Serializable(f.FieldType);
        }

        // The field types Unity serializes in a script.
        static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
            if (IsList(t))
                return !t.GetGenericArguments()[0].IsArray && !IsList(t.GetGenericArguments()[0]) && Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsValueType)
                return t.Assembly == engine || t.IsSerializable;
            return t.IsClass && t.IsSerializable && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // The copy of a field's value; false leaves the new object's own value (delegates are not copied).
        static bool TryCopy(object v, Type type, bool engineField, Dictionary<object, object> map, out object result)
        {
            result = null;
            if (typeof(Delegate).IsAssignableFrom(type) || v is Delegate)
                return false;
            if (v == null)
            {
                if (!engineField)
                    result = Empty(type);
                return true;
            }
            object mapped;
            if (v is Object)
            {
                result = map.TryGetValue(v, out mapped) ? mapped : v;
                return true;
            }
            if (v is string || v.GetType().IsValueType)
            {
                result = v;
                return true;
            }
            // A non-engine object reached through two fields or elements becomes one shared copy
            // here; Unity, unless [SerializeReference] is used, gives each field its own separate
            // copy.
            if (map.TryGetValue(v, out mapped))
            {
                result = mapped;
                return true;
            }
            object item;
            if (v is Array)
            {
                Array from = (Array)v;
                Type element = from.GetType().GetElementType();
                Array to = Array.CreateInstance(element, from.Length);
                map[v] = to;
                for (int i = 0; i < from.Length; i++)
                    if (TryCopy(from.GetValue(i), element, engineField, map, out item))
                        to.SetValue(item, i);
                result = to;
                return true;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList to = (IList)Activator.CreateInstance(v.GetType());
                map[v] = to;
                Type element = v.GetType().GetGenericArguments()[0];
                foreach (object o in (IList)v)
                    if (TryCopy(o, element, engineField, map, out item))
                        to.Add(item);
                result = to;
                return true;
            }
            if (v is IDictionary)
            {
                IDictionary to = (IDictionary)Activator.CreateInstance(v.GetType());
                map[v] = to;
                object key;
                foreach (DictionaryEntry e in (IDictionary)v)
                    if (TryCopy(e.Key, typeof(object), engineField, map, out key) && TryCopy(e.Value, typeof(object), engineField, map, out item))
                        to[key] = item;
                result = to;
                return true;
            }
            object copy = New(v.GetType());
            map[v] = copy;
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                CopyDeclared(t, v, copy, map);
            result = copy;
            return true;
        }

        // What Unity gives a script's serialized field that was null: an empty string, array or list, a new [Serializable] object.
        internal static object Empty(Type type)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type) || (type.IsClass && Serializable(type) && !typeof(Object).IsAssignableFrom(type) && type != typeof(string)))
                return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
            return null;
        }

        // Fills a prefab component's null serialized fields as Unity's loading would.
        internal static void FillEmpty(Component c)
        {
            for (Type t = c.GetType(); t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Copied(f) && f.GetValue(c) == null)
                        f.SetValue(c, Empty(f.FieldType));
        }

        static object New(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
