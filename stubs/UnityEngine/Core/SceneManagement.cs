// Stand-in for the Unity engine: scenes (SceneManager, Scene); a scene's content comes from a builder the host registered.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>One loaded (or once loaded) scene.</summary>
    internal sealed class SceneData
    {
        static int nextHandle = 1;

        internal readonly string name;
        internal readonly int handle = nextHandle++;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }

    /// <summary>The scenes: loaded ones, the active one, the builders, pending loads.</summary>
    internal static class SceneRegistry
    {
        class PendingLoad
        {
            internal string name;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
        }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<PendingLoad> pending = new List<PendingLoad>();
        static readonly List<string> requested = new List<string>();
        static SceneData active;
        static SceneData building;

        internal static readonly SceneData PrefabScene = new SceneData("");
        internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad");

        static SceneRegistry()
        {
            Reset();
        }

        internal static void Reset()
        {
            builders.Clear();
            loaded.Clear();
            pending.Clear();
            requested.Clear();
            building = null;
            DontDestroyScene = new SceneData("DontDestroyOnLoad");
            active = new SceneData("Untitled");
            loaded.Add(active);
        }

        internal static SceneData SceneForNewObjects
        {
            get { return building ?? active; }
        }

        internal static SceneData Active
        {
            get { return active; }
        }

        internal static IReadOnlyList<string> Requested
        {
            get { return requested; }
        }

        internal static List<string> LoadedNames()
        {
            List<string> names = new List<string>();
            foreach (SceneData s in loaded)
            {
                names.Add(s.name);
            }
            return names;
        }

        internal static void RegisterBuilder(string name, Action build)
        {
            builders[name] = build;
        }

        internal static SceneData FindLoaded(string name)
        {
            foreach (SceneData s in loaded)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>A load asked for now happens at the end of the frame.</summary>
        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            requested.Add(name);
            PendingLoad p = new PendingLoad { name = name, mode = mode, operation = new AsyncOperation() };
            pending.Add(p);
            return p.operation;
        }

        internal static void ProcessPendingLoads()
        {
            for (int guard = 0; guard < 20 && pending.Count > 0; guard++)
            {
                PendingLoad next = pending.Find(p => p.operation.allowSceneActivation);
                if (next == null)
                {
                    return;
                }
                pending.Remove(next);
                Load(next.name, next.mode);
                next.operation.m_IsDone = true;
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Console.WriteLine("Loading scene '" + name + "'" + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToArray())
                {
                    EngineCore.DestroyScene(s);
                }
                loaded.Clear();
            }
            SceneData scene = new SceneData(name);
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single)
            {
                active = scene;
            }
            Action build;
            // A scene with no registered builder is loaded empty here, whereas Unity logs an error
            // and loads nothing when the name is not a scene in the build.
            if (!builders.TryGetValue(name, out build))
            {
                Console.WriteLine("Scene '" + name + "' has no builder: loaded empty");
                return;
            }
            SceneData previous = building;
            building = scene;
            EngineCore.s_DeferAwake++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Messages.LogException(e);
            }
            finally
            {
                EngineCore.s_DeferAwake--;
                building = previous;
            }
            if (EngineCore.s_DeferAwake == 0)
            {
                EngineCore.WakeAllPending();
            }
        }

        internal static AsyncOperation Unload(SceneData scene)
        {
            AsyncOperation op = new AsyncOperation();
            // Unlike Unity, where UnloadSceneAsync finishes over later frames and the operation
            // starts out not done, this stub destroys the scene at once and returns an operation
            // already done. A null scene, an unloaded scene or the last remaining scene is left in
            // place and still gets a done operation.
            if (scene != null && loaded.Contains(scene) && loaded.Count > 1)
            {
                EngineCore.DestroyScene(scene);
                loaded.Remove(scene);
                if (active == scene)
                {
                    active = loaded[0];
                }
            }
            op.m_IsDone = true;
            return op;
        }

        internal static List<GameObject> Roots(SceneData scene)
        {
            List<GameObject> roots = new List<GameObject>();
            if (scene == null)
            {
                return roots;
            }
            foreach (GameObject go in EngineCore.AllSceneObjects())
            {
                if (go.m_Scene == scene && go.transform.m_Parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name
        {
            get { return m_Data == null ? null : m_Data.name; }
        }

        public int handle
        {
            get { return m_Data == null ? 0 : m_Data.handle; }
        }

        public GameObject[] GetRootGameObjects()
        {
            return SceneRegistry.Roots(m_Data).ToArray();
        }

        public bool Equals(Scene other)
        {
            return ReferenceEquals(m_Data, other.m_Data);
        }

        public override bool Equals(object obj)
        {
            return obj is Scene && Equals((Scene)obj);
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the current frame (the next frame's end between frames).</summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            SceneRegistry.RequestLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return SceneRegistry.RequestLoad(sceneName, mode);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return SceneRegistry.Unload(scene.m_Data);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(SceneRegistry.Active);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(SceneRegistry.FindLoaded(name));
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // Unity reports an error for a null object, an invalid scene or an object that is not
            // a root, but this stub returns silently in those cases.
            if (go == null || scene.m_Data == null || go.transform.m_Parent != null || go.IsAsset)
            {
                return;
            }
            go.SetSceneRecursive(scene.m_Data);
        }
    }
}
