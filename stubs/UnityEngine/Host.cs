// The stand-in for the Unity engine: the host's side of it. The host (the example, a test) creates the scene's
// objects, sets LoadScene to create a level's objects, and drives the frame loop with Step/Run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // Creates the objects of the named level; Application.LoadLevel calls it after dropping the old ones.
        public static Action<string> LoadScene;
        // Levels in build order (Application.loadedLevel is the index); a level loaded and not listed is added.
        public static readonly List<string> Levels = new List<string>();
        // Exceptions thrown by scripts: logged and kept here, and the frame goes on as in Unity.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        static string dataPath, prefsPath;

        // The folder that holds Resources/ (Application.dataPath); by default the nearest one up from the working directory.
        public static string DataPath
        {
            get { return dataPath ?? (dataPath = FindDataPath()); }
            set { dataPath = value; Resources.Clear(); }
        }

        // The file PlayerPrefs is kept in; by default PlayerPrefs.txt in the working directory.
        public static string PrefsPath
        {
            get { return prefsPath ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"); }
            set { prefsPath = value; PlayerPrefs.Clear(); }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loadingAsset;
        internal static string pendingLevel;
        internal static AsyncOperation pendingLoad;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // One frame: Start, FixedUpdate, physics, Update, engine updates, coroutines, LateUpdate, OnGUI, end of frame.
        public static void Step()
        {
            Time.Advance(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30);
            RunStarts();
            Broadcast("FixedUpdate");
            Physics.Simulate();
            RunStarts();
            Broadcast("Update");
            foreach (Component c in LiveComponents())
                if (c.live)
                {
                    try
                    {
                        c.EngineUpdate();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            RunCoroutines(false);
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            RunCoroutines(true);
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        // Loads a level now: drops every object not kept by DontDestroyOnLoad, then asks LoadScene for the new ones.
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentTransform is null && !go.keepOnLoad)
                    DestroyNow(go);
            if (!Levels.Contains(name))
                Levels.Add(name);
            Application.loadedLevelName = name;
            Application.loadedLevel = Levels.IndexOf(name);
            if (LoadScene != null)
                LoadScene(name);
        }

        // Clears every object, time and state and restarts Random's sequence (between tests); LoadScene, Levels, DataPath and PrefsPath stay.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            pendingLevel = null;
            pendingLoad = null;
            Exceptions.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.EndFrame();
            Random.InitState(0);
            Application.loadedLevelName = "";
            Application.loadedLevel = -1;
            Application.targetFrameRate = -1;
            Resources.Clear();
            PlayerPrefs.Flush();
            PlayerPrefs.Clear();
        }

        static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        yield return c;
        }

        static void RunStarts()
        {
            foreach (Component c in LiveComponents())
                if (c.live && !c.started)
                {
                    c.started = true;
                    Messages.Call(c, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in LiveComponents())
                if (c.live && c.started)
                    Messages.Call(c, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (endOfFrame ? c.AtEndOfFrame : !c.AtEndOfFrame && c.Ready)
                    c.Resume();
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> due in destroyQueue.ToArray())
                if (due.Value <= Time.time)
                {
                    destroyQueue.Remove(due);
                    DestroyNow(due.Key);
                }
            if (pendingLevel != null)
            {
                string name = pendingLevel;
                AsyncOperation op = pendingLoad;
                pendingLevel = null;
                pendingLoad = null;
                LoadLevel(name);
                if (op != null)
                {
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            PlayerPrefs.Flush();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner)
                    c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed || obj is Transform)
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.transform.parentTransform is not null)
                    go.transform.parentTransform.children.Remove(go.transform);
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        Disable(c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken)
                            Messages.Call(c, "OnDestroy");
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                        c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (comp != null)
            {
                Disable(comp);
                if (comp.awoken)
                    Messages.Call(comp, "OnDestroy");
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
                Collect(child.owner, tree);
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour)
                StopCoroutines((MonoBehaviour)c);
            if (!c.live)
                return;
            c.live = false;
            Messages.Call(c, "OnDisable");
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        // A component class by name (as AddComponent(string) and the prefab file give it).
        internal static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type))
                return type;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                        type = t;
            }
            types[name] = type;
            return type;
        }

        static string FindDataPath()
        {
            for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Resources")))
                    return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
