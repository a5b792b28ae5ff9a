// The stand-in for the Unity engine: calling a component's message methods (private too) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> found = new Dictionary<(Type, string), MethodInfo[]>();

        // The methods of that name, nearest class first.
        static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] methods;
            if (found.TryGetValue((type, name), out methods))
                return methods;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        list.Add(m);
            methods = list.ToArray();
            found[(type, name)] = methods;
            return methods;
        }

        // A lifecycle message without arguments; a Start that returns IEnumerator runs as a coroutine.
        public static void Call(Component c, string name)
        {
            foreach (MethodInfo m in Find(c.GetType(), name))
                if (m.GetParameters().Length == 0)
                {
                    object result = Invoke(c, m, null);
                    if (result is IEnumerator && c is MonoBehaviour)
                        ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
                    return;
                }
        }

        // SendMessage: prefers the form that takes the value; returns whether a method received it.
        public static bool Send(Component c, string name, object value)
        {
            MethodInfo best = null;
            int wanted = value == null ? 0 : 1;
            foreach (MethodInfo m in Find(c.GetType(), name))
                if (best == null || m.GetParameters().Length == wanted && best.GetParameters().Length != wanted)
                    best = m;
            if (best == null)
                return false;
            object[] args = best.GetParameters().Length == 0 ? null : new[] { value };
            object result = Invoke(c, best, args);
            if (result is IEnumerator && c is MonoBehaviour)
                ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            return true;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Host.Report(e.InnerException);
                return null;
            }
            catch (ArgumentException e)
            {
                Host.Report(e);
                return null;
            }
        }
    }
}
