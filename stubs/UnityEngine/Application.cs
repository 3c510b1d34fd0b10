// Stand-in for Unity's Application, PlayerPrefs, JsonUtility and SceneManager. PlayerPrefs live in
// "PlayerPrefs.json" under Application.persistentDataPath: read on first use (again after the data path changes
// or the scene is unloaded), written by Save() only, and by EngineHost.Unload as on a clean quit; values set
// and never saved are lost when the cache is dropped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13
    }

    public static class Application
    {
        internal static string m_DataPath;

        /// <summary>LinuxPlayer unless the host sets another (EngineHost.SetPlatform).</summary>
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>The folder set by EngineHost.SetDataPath, else BottleShoot under the local application data.</summary>
        public static string persistentDataPath => m_DataPath
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BottleShoot");
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> m_Cache;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (m_Cache == null)
                {
                    m_Cache = new Dictionary<string, object>();
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject saved)
                    {
                        foreach (KeyValuePair<string, JsonNode> p in saved)
                        {
                            m_Cache[p.Key] = p.Value.GetValueKind() == JsonValueKind.String ? p.Value.GetValue<string>() : (object)p.Value.GetValue<int>();
                        }
                    }
                }
                return m_Cache;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        /// <summary>Writes all values to PlayerPrefs.json.</summary>
        public static void Save()
        {
            var json = new JsonObject();
            foreach (KeyValuePair<string, object> p in Prefs)
            {
                json[p.Key] = p.Value is int i ? JsonValue.Create(i) : JsonValue.Create((string)p.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, json.ToJsonString(JsonUtility.Options(true)));
        }

        /// <summary>Saves what was read or set; nothing to do when prefs were never used.</summary>
        internal static void Flush()
        {
            if (m_Cache != null)
            {
                Save();
            }
        }

        internal static void Forget() => m_Cache = null;
    }

    /// <summary>JSON of the fields Unity serializes: numbers, bools, strings, enums as ints, [Serializable] classes
    /// and structs, arrays and lists of them. Object references are not written.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj).ToJsonString(Options(false));

        /// <summary>Writes quotes and non-ASCII text as they are (\" rather than \u0022), as Unity does.</summary>
        internal static JsonSerializerOptions Options(bool indented) =>
            new JsonSerializerOptions { WriteIndented = indented, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>A new T with the fields found in json; missing fields keep T's defaults.</summary>
        public static T FromJson<T>(string json)
        {
            object target = Activator.CreateInstance(typeof(T), true);
            Read((JsonObject)JsonNode.Parse(json), target);
            return (T)target;
        }

        private static JsonObject Write(object obj)
        {
            var o = new JsonObject();
            foreach (FieldInfo f in Serialized.Fields(obj.GetType()))
            {
                if (ToNode(f.GetValue(obj), f.FieldType, out JsonNode n))
                {
                    o[f.Name] = n;
                }
            }
            return o;
        }

        private static bool ToNode(object v, Type t, out JsonNode n)
        {
            n = null;
            if (t.IsEnum)
            {
                n = JsonValue.Create(Convert.ToInt64(v));
            }
            else if (t.IsPrimitive || t == typeof(string))
            {
                n = JsonSerializer.SerializeToNode(v ?? "", t);
            }
            else if (t.IsArray || Serialized.IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var array = new JsonArray();
                foreach (object item in (IEnumerable)v ?? Array.Empty<object>())
                {
                    if (ToNode(item, e, out JsonNode itemNode))
                    {
                        array.Add(itemNode);
                    }
                }
                n = array;
            }
            else if (Serialized.IsPlain(t))
            {
                n = Write(v ?? Activator.CreateInstance(t, true));
            }
            return n != null;
        }

        private static void Read(JsonObject o, object target)
        {
            foreach (FieldInfo f in Serialized.Fields(target.GetType()))
            {
                if (o.TryGetPropertyValue(f.Name, out JsonNode n) && n != null && FromNode(n, f.FieldType, out object v))
                {
                    f.SetValue(target, v);
                }
            }
        }

        private static bool FromNode(JsonNode n, Type t, out object v)
        {
            v = null;
            if (t.IsEnum)
            {
                v = Enum.ToObject(t, n.GetValue<long>());
            }
            else if (t.IsPrimitive || t == typeof(string))
            {
                v = n.Deserialize(t);
            }
            else if ((t.IsArray || Serialized.IsList(t)) && n is JsonArray a)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = a.Select(item => FromNode(item, e, out object x) ? x : null).ToList();
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                items.ForEach(x => list.Add(x));
                if (t.IsArray)
                {
                    Array array = Array.CreateInstance(e, list.Count);
                    list.CopyTo(array, 0);
                    v = array;
                }
                else
                {
                    v = list;
                }
            }
            else if (Serialized.IsPlain(t) && n is JsonObject o)
            {
                v = Activator.CreateInstance(t, true);
                Read(o, v);
            }
            return v != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Nothing of it is called; it is here so that the namespace a script imports exists.</summary>
    public static class SceneManager
    {
    }
}
