// The stand-in for the Unity engine: PlayerPrefs, kept in a file (Host.PrefsPath) so a save outlives the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        // Read from the file on first use; each line is "kind<TAB>key<TAB>value", kind i, f or s, key and value escaped.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (File.Exists(Host.PrefsPath))
                    foreach (string line in File.ReadAllLines(Host.PrefsPath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3)
                            continue;
                        string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
                        if (parts[0] == "i")
                            values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                        else if (parts[0] == "f")
                            values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                        else
                            values[key] = text;
                    }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            dirty = true;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                dirty = true;
        }

        // Written at the end of each frame that changed something, and on Quit.
        internal static void Flush()
        {
            if (!dirty)
                return;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value ?? "")).Append('\n');
            }
            File.WriteAllText(Host.PrefsPath, text.ToString());
            dirty = false;
        }

        // Forgets what is in memory (unsaved changes too); the file is read again on next use.
        internal static void Clear()
        {
            values = null;
            dirty = false;
        }
    }
}
