// Stand-in for the Unity engine: Resources.Load, answering from host-registered assets, then from files in Resources/ beside the running assembly.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> loadedFiles = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Reset()
        {
            registered.Clear();
            loadedFiles.Clear();
        }

        internal static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        internal static string LastPart(string path)
        {
            string p = Normalize(path);
            int slash = p.LastIndexOf('/');
            return slash < 0 ? p : p.Substring(slash + 1);
        }

        internal static void Register(string path, Object asset)
        {
            registered[Normalize(path)] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>What the host registered under the path; else a file Resources/&lt;path&gt;.* beside
        /// the running assembly (a TextAsset, or a ScriptableObject read from &lt;path&gt;.json); else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = Normalize(path);
            Object asset;
            if (registered.TryGetValue(key, out asset) && asset)
            {
                if (type.IsInstanceOfType(asset))
                {
                    return asset;
                }
                GameObject go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type))
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            string cacheKey = key + "|" + type.FullName;
            if (loadedFiles.TryGetValue(cacheKey, out asset) && asset)
            {
                return asset;
            }
            asset = LoadFile(key, type);
            if (asset != null)
            {
                loadedFiles[cacheKey] = asset;
            }
            return asset;
        }

        static Object LoadFile(string key, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = key.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                folder = FindEntry(folder, parts[i], true);
                if (folder == null)
                {
                    return null;
                }
            }
            string name = parts[parts.Length - 1];
            if (!Directory.Exists(folder))
            {
                return null;
            }
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                    && !file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    files.Add(file);
                }
            }
            if (files.Count == 0)
            {
                return null;
            }
            files.Sort(StringComparer.Ordinal);

            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                string json = files.Find(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
                if (json == null)
                {
                    return null;
                }
                ScriptableObject so = (ScriptableObject)Cloner.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(json), so);
                so.m_Name = Path.GetFileNameWithoutExtension(json);
                Messages.Send(so, "Awake");
                Messages.Send(so, "OnEnable");
                return so;
            }
            // Any file with a matching name, other than a .meta file, loads as a TextAsset, taking
            // the first in ordinal order (so an image gives its raw bytes); Unity imports only
            // text-like extensions such as .txt, .json or .bytes as TextAssets and returns null
            // for the rest.
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = new TextAsset(File.ReadAllBytes(files[0]));
                text.m_Name = Path.GetFileNameWithoutExtension(files[0]);
                return text;
            }
            return null;
        }

        /// <summary>A folder entry by name, exactly or else ignoring case (Unity's paths are not case-sensitive).</summary>
        static string FindEntry(string folder, string name, bool directory)
        {
            string exact = Path.Combine(folder, name);
            if (directory ? Directory.Exists(exact) : File.Exists(exact))
            {
                return exact;
            }
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string entry in directory ? Directory.GetDirectories(folder) : Directory.GetFiles(folder))
            {
                if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed: the loadedFiles cache and registered assets stay, and the returned
            // operation is already done; Unity unloads unreferenced assets and completes the
            // operation over later frames.
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = true;
            return op;
        }
    }
}
