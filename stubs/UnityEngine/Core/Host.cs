// Stand-in for the Unity engine: Host, the host's surface (frames, scenes, assets, reset).
// Unity has no such class: it is the stand-in's own surface for whatever drives the game in place of
// the engine (the tests, the example program). Other parts of the stand-in add their members in their own files.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        class Posted
        {
            internal Action action;
            internal double due;
            internal int postedFrame;
        }

        static readonly List<Posted> posts = new List<Posted>();
        static float frameTime = 1f / 60f;
        static bool inFrame;

        /// <summary>Real seconds one frame lasts (default 1/60).</summary>
        public static float FrameTime
        {
            get { return frameTime; }
            set { frameTime = value > 0f ? value : 1f / 60f; }
        }

        /// <summary>Destroys every object (live ones get OnDisable and OnDestroy, as at quit) and
        /// clears scenes, scene builders, assets, time, coroutines, Invoke timers and posted actions,
        /// and the other parts' state; the active scene becomes an empty "Untitled".</summary>
        public static void Reset()
        {
            EngineCore.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            SceneRegistry.Reset();
            Resources.Reset();
            Time.Reset();
            posts.Clear();
            frameTime = 1f / 60f;
            inFrame = false;
            ResetPhysics();
            ResetInput();
            ResetData();
        }

        /// <summary>Runs frames of FrameTime until `seconds` have passed (at least one frame).</summary>
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / frameTime - 1e-4));
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        /// <summary>Runs frames until the condition holds (checked before each frame) or
        /// `maxSimulatedSeconds` of frames have run; returns whether the condition became true.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSimulatedSeconds)
        {
            double elapsed = 0;
            while (!condition())
            {
                if (elapsed >= maxSimulatedSeconds - 1e-6)
                {
                    return false;
                }
                RunFrame();
                elapsed += frameTime;
            }
            return true;
        }

        static void RunFrame()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("Host.Step and Host.RunUntil cannot be called from inside a frame.");
            }
            inFrame = true;
            try
            {
                EngineCore.RunFrame(frameTime, dt => StepPhysics(dt), RunPosts, () => EndInputFrame());
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>Registers the code that builds a scene's content when the scene is loaded.</summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneRegistry.RegisterBuilder(name, build);
        }

        /// <summary>Makes an empty prefab root (an asset: in no scene, sent no messages), named after the
        /// last part of the path and registered for Resources.Load; objects parented under it are part of it.</summary>
        public static GameObject CreatePrefab(string resourcesPath)
        {
            GameObject go = new GameObject(Resources.LastPart(resourcesPath));
            go.m_Scene = SceneRegistry.PrefabScene;
            Resources.Register(resourcesPath, go);
            return go;
        }

        /// <summary>Registers any asset for Resources.Load under the path.</summary>
        public static void RegisterAsset(string resourcesPath, Object asset)
        {
            Resources.Register(resourcesPath, asset);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active component, at once.</summary>
        public static void ApplicationPause(bool paused)
        {
            EngineCore.SendToAllLive("OnApplicationPause", paused);
        }

        /// <summary>Every scene load asked for since the last Reset, in order.</summary>
        public static IReadOnlyList<string> SceneLoads
        {
            get { return SceneRegistry.Requested; }
        }

        /// <summary>The names of the scenes loaded now.</summary>
        public static IReadOnlyList<string> LoadedSceneNames
        {
            get { return SceneRegistry.LoadedNames(); }
        }

        /// <summary>Runs the action in the player loop of a later frame, once at least
        /// `delayRealtimeSeconds` of real (unscaled) time have passed.</summary>
        internal static void Post(Action action, float delayRealtimeSeconds = 0f)
        {
            if (action == null)
            {
                return;
            }
            posts.Add(new Posted
            {
                action = action,
                due = Time.s_UnscaledTime + Math.Max(0f, delayRealtimeSeconds),
                postedFrame = Time.s_FrameCount,
            });
        }

        static void RunPosts()
        {
            foreach (Posted p in posts.ToArray())
            {
                if (p.postedFrame >= Time.s_FrameCount || p.due > Time.s_UnscaledTime + 1e-6)
                {
                    continue;
                }
                posts.Remove(p);
                try
                {
                    p.action();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                }
            }
        }
    }
}
