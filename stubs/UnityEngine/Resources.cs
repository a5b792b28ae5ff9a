// The stand-in for the Unity engine: Resources.Load from the Resources folder under Application.dataPath, and TextAsset.
// A .prefab file is read as a prefab (see Prefab.cs), a text file gives a TextAsset, and any other file
// (a blank placeholder for art) gives an empty asset of the type asked for or that its extension names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    public static class Resources
    {
        static readonly string[] textFiles = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        static readonly Dictionary<string, string> assetTypes = new Dictionary<string, string>
        {
            { ".png", "Texture2D" }, { ".jpg", "Texture2D" }, { ".tga", "Texture2D" }, { ".psd", "Texture2D" },
            { ".mat", "Material" }, { ".wav", "AudioClip" }, { ".ogg", "AudioClip" }, { ".mp3", "AudioClip" },
            { ".controller", "RuntimeAnimatorController" }, { ".anim", "AnimationClip" }, { ".ttf", "Font" }, { ".shader", "Shader" }
        };
        static Dictionary<string, List<string>> files;
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // The same asset object each time for the same path and type; null when no file is there.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = path.ToLowerInvariant().Replace('\\', '/');
            Object asset;
            if (loaded.TryGetValue((name, systemTypeInstance), out asset) && asset)
                return asset;
            asset = null;
            List<string> found;
            if (Files().TryGetValue(name, out found))
                foreach (string file in found)
                {
                    asset = Read(file, systemTypeInstance);
                    if (asset != null)
                        break;
                }
            loaded[(name, systemTypeInstance)] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        static Object Read(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (ext == ".prefab")
                asset = Prefab.Read(file);
            else if (Array.IndexOf(textFiles, ext) >= 0)
                asset = new TextAsset { bytes = File.ReadAllBytes(file) };
            else
            {
                Type made = type;
                if (made.IsAbstract || made == typeof(Object))
                    made = assetTypes.ContainsKey(ext) ? typeof(Object).Assembly.GetType("UnityEngine." + assetTypes[ext]) : null;
                if (made != null && !made.IsAbstract && typeof(Object).IsAssignableFrom(made) && !typeof(Component).IsAssignableFrom(made) && made != typeof(GameObject))
                    asset = (Object)Activator.CreateInstance(made, true);
            }
            if (asset == null || !type.IsInstanceOfType(asset))
                return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        // Every file under Resources/, by its path without extension, lower case (Unity's paths ignore case).
        static Dictionary<string, List<string>> Files()
        {
            if (files != null)
                return files;
            files = new Dictionary<string, List<string>>();
            string root = Path.Combine(Host.DataPath, "Resources");
            if (!Directory.Exists(root))
                return files;
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                if (file.EndsWith(".meta"))
                    continue;
                string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant();
                List<string> list;
                if (!files.TryGetValue(key, out list))
                    files[key] = list = new List<string>();
                list.Add(file);
            }
            return files;
        }

        internal static void Clear()
        {
            files = null;
            loaded.Clear();
        }
    }
}
