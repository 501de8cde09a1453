// Stand-in for the Unity engine: the object registry, lifecycle messages, destruction and the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class EngineCore
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> engineUpdaters = new List<Component>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();

        /// <summary>While above zero (a scene is being built) Awake/OnEnable wait until the build ends.</summary>
        internal static int s_DeferAwake;

        internal static void Reset()
        {
            // As when the application quits: live objects get OnDisable and OnDestroy first.
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.m_Destroyed && !go.IsAsset && go.transform.m_Parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            foreach (GameObject go in gameObjects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            engineUpdaters.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            s_DeferAwake = 0;
        }

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        /// <summary>Active, not destroyed scene objects (not assets), in creation order.</summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.IsLive)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.m_Destroyed && !go.IsAsset)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            RegisterComponent(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && s_DeferAwake == 0 && c.m_GameObject.IsLive)
            {
                Wake(mb);
            }
        }

        /// <summary>Makes the loop know a new component, without sending it anything.</summary>
        internal static void RegisterComponent(Component c)
        {
            if (c is IEngineUpdate)
            {
                engineUpdaters.Add(c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
            }
        }

        /// <summary>Awake (once), then OnEnable when enabled.</summary>
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                startQueue.Add(mb);
                Messages.Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.IsLive)
            {
                Messages.Send(mb, "OnEnable");
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down a hierarchy whose activeInHierarchy changed.</summary>
        internal static void HierarchyActivationChanged(GameObject go, bool nowLive)
        {
            if (nowLive && s_DeferAwake > 0)
            {
                return;
            }
            List<GameObject> affected = new List<GameObject>();
            CollectActiveSubtree(go, affected);
            foreach (GameObject g in affected)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    if (nowLive)
                    {
                        if (g.IsLive)
                        {
                            Wake(mb);
                        }
                    }
                    else
                    {
                        if (mb.m_Awoken && mb.m_Enabled)
                        {
                            Messages.Send(mb, "OnDisable");
                        }
                        Coroutines.StopAll(mb);
                    }
                }
            }
        }

        static void CollectActiveSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    CollectActiveSubtree(child.m_GameObject, into);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.m_GameObject.IsLive)
            {
                return;
            }
            if (enabled)
            {
                if (s_DeferAwake == 0)
                {
                    Wake(mb);
                }
            }
            else if (mb.m_Awoken)
            {
                Messages.Send(mb, "OnDisable");
            }
        }

        /// <summary>After a scene build: wakes every active component that has not had Awake yet.</summary>
        internal static void WakeAllPending()
        {
            foreach (GameObject go in AllSceneObjects())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Awoken && !mb.m_Destroyed && go.IsLive)
                    {
                        Wake(mb);
                    }
                }
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj is Transform)
            {
                // Here the message is only written to standard output and the call returns, where
                // Unity reports it as an error in its own log.
                Console.WriteLine("Destroying the transform component is not allowed: destroy the GameObject instead.");
                return;
            }
            if (!obj.m_DestroyQueued)
            {
                obj.m_DestroyQueued = true;
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Console.WriteLine("Destroying the transform component is not allowed: destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(go, subtree);
            bool sendMessages = !go.IsAsset;
            if (sendMessages)
            {
                foreach (GameObject g in subtree)
                {
                    bool live = g.IsLive;
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && live && mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed)
                        {
                            Messages.Send(mb, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                        {
                            Messages.Send(mb, "OnDestroy");
                        }
                    }
                }
            }
            Transform t = go.transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                    }
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
        }

        static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectSubtree(child.m_GameObject, into);
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.m_GameObject.IsAsset)
            {
                if (mb.m_Awoken && mb.m_Enabled && c.m_GameObject.IsLive)
                {
                    Messages.Send(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    Messages.Send(mb, "OnDestroy");
                }
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        /// <summary>End of frame: objects destroyed this frame go (OnDisable/OnDestroy sent).</summary>
        internal static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 100 && destroyQueue.Count > 0; guard++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    o.m_DestroyQueued = false;
                    DestroyNow(o);
                }
            }
            Compact();
        }

        internal static void Compact()
        {
            gameObjects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            engineUpdaters.RemoveAll(c => c.m_Destroyed);
            startQueue.RemoveAll(b => b.m_Destroyed);
        }

        /// <summary>Destroys (with messages) every scene object in the given scene.</summary>
        internal static void DestroyScene(SceneData scene)
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Scene == scene && go.transform.m_Parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            Compact();
        }

        // ---- the player loop ----

        static bool Runnable(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Started && mb.m_GameObject.IsLive;
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 10 && startQueue.Count > 0; guard++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in startQueue.ToArray())
                {
                    if (mb.m_Destroyed)
                    {
                        startQueue.Remove(mb);
                        continue;
                    }
                    if (!mb.m_Enabled || !mb.m_GameObject.IsLive)
                    {
                        continue;
                    }
                    startQueue.Remove(mb);
                    mb.m_Started = true;
                    any = true;
                    System.Reflection.MethodInfo m = Messages.FindMethod(mb.GetType(), "Start", 0);
                    if (m != null)
                    {
                        object result = Messages.Call(mb, m, null);
                        if (result is System.Collections.IEnumerator routine)
                        {
                            Coroutines.Start(mb, routine, "Start");
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        static void SendToRunnable(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runnable(mb))
                {
                    Messages.Send(mb, message);
                }
            }
        }

        internal static void SendToAllLive(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.IsLive)
                {
                    Messages.Send(mb, message, arg);
                }
            }
        }

        /// <summary>One frame of the player loop, of `frameTime` real seconds.</summary>
        internal static void RunFrame(float frameTime, Action<float> stepPhysics, Action runPosts, Action endInput)
        {
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = frameTime;
            Time.s_UnscaledTime += frameTime;
            Time.s_DeltaTime = frameTime * Time.s_TimeScale;
            Time.s_Time += Time.s_DeltaTime;

            // Start comes before a component's first FixedUpdate and Update.
            RunStarts();

            // Time.s_DeltaTime comes straight from frameTime with no maximumDeltaTime cap, so a
            // long frame runs as many fixed steps as fit. Unity caps deltaTime, and with it the
            // number of fixed steps in one frame.
            while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-7)
            {
                Time.s_FixedTime += Time.s_FixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    SendToRunnable("FixedUpdate");
                    try
                    {
                        stepPhysics(Time.s_FixedDeltaTime);
                    }
                    catch (Exception e)
                    {
                        Messages.LogException(e);
                    }
                    Coroutines.s_FixedStepCount++;
                    Coroutines.RunFixedPass();
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            RunStarts();
            SendToRunnable("Update");
            Invokes.RunPass();
            Coroutines.RunUpdatePass();
            SendToRunnable("LateUpdate");

            foreach (Component c in engineUpdaters.ToArray())
            {
                if (c.m_Destroyed || !c.m_GameObject.IsLive)
                {
                    continue;
                }
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_Enabled)
                {
                    continue;
                }
                try
                {
                    ((IEngineUpdate)c).EngineUpdate();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                }
            }

            runPosts();
            Coroutines.RunEndOfFramePass();
            endInput();
            ProcessDestroyQueue();
            SceneRegistry.ProcessPendingLoads();
        }
    }
}
