/*
 * Stand-in for the Unity engine's stored data: PlayerPrefs kept in PlayerPrefs.json beside the
 * program, and Resources.Load reading Resources/<path>.asset beside the program, in Unity's text
 * form of an asset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Changes reach PlayerPrefs.json only through Save here, while Unity also writes PlayerPrefs
    /// by itself when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> prefs = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static string GetString(string key) => prefs.GetValueOrDefault(key, string.Empty);

        public static void SetString(string key, string value) => prefs[key] = value;

        public static void DeleteAll() => prefs.Clear();

        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(prefs));
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only runs the constructor, unlike Unity, which also calls the new object's
        /// Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public static class Resources
    {
        // The line "m_EditorClassIdentifier: Assembly::Class" names the class; each later
        // "name: value" line sets that serialized field.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!File.Exists(file)) return null;
            Object asset = null;
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string name = line.Substring(0, colon).Trim();
                string value = line.Substring(colon + 1).Trim();
                if (value.Length > 1 && value[0] == '\'' && value[value.Length - 1] == '\'')
                    value = value.Substring(1, value.Length - 2);
                if (name == "m_EditorClassIdentifier")
                {
                    string[] parts = value.Split("::");
                    asset = (Object)Activator.CreateInstance(Type.GetType(parts[1] + ", " + parts[0], true));
                    continue;
                }
                FieldInfo field = asset?.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    field.SetValue(asset, Convert.ChangeType(value, field.FieldType));
            }
            return asset;
        }
    }
}
