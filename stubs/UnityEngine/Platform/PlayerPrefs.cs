// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in <persistentDataPath>/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";

        static readonly object gate = new object();

        // Values are int, float or string; null until first use (then loaded from the file).
        static Dictionary<string, object> values;

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Values().Remove(key);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value = Get(key);
            return value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value = Get(key);
            return value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        /// <summary>Writes every value to <persistentDataPath>/PlayerPrefs.json.</summary>
        public static void Save()
        {
            lock (gate)
            {
                if (values == null)
                {
                    return;
                }
                JObject json = new JObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    json[pair.Key] = JToken.FromObject(pair.Value);
                }
                string path = FilePath();
                string temporary = path + ".tmp";
                File.WriteAllText(temporary, json.ToString(Formatting.Indented));
                File.Move(temporary, path, true);
            }
        }

        /// <summary>Drops the values in memory; the next use reads the file again.</summary>
        internal static void Unload()
        {
            lock (gate)
            {
                values = null;
            }
        }

        static object Get(string key)
        {
            lock (gate)
            {
                object value;
                return Values().TryGetValue(key, out value) ? value : null;
            }
        }

        static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (gate)
            {
                Values()[key] = value;
            }
        }

        static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        static Dictionary<string, object> Values()
        {
            if (values != null)
            {
                return values;
            }
            values = new Dictionary<string, object>();
            string path = FilePath();
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                JObject json = JObject.Parse(File.ReadAllText(path));
                foreach (KeyValuePair<string, JToken> pair in json)
                {
                    switch (pair.Value.Type)
                    {
                        case JTokenType.Integer:
                            values[pair.Key] = pair.Value.Value<int>();
                            break;
                        case JTokenType.Float:
                            values[pair.Key] = pair.Value.Value<float>();
                            break;
                        case JTokenType.String:
                            values[pair.Key] = pair.Value.Value<string>();
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + exception.Message);
            }
            return values;
        }
    }
}
