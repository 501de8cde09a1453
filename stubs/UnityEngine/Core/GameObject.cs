// Stand-in for the Unity engine: GameObject, a named holder of components in the scene hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            m_Scene = SceneRegistry.SceneForNewObjects;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            EngineCore.Register(this);
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }

        /// <summary>An asset (a prefab or a part of one): in no scene, sent no messages.</summary>
        internal bool IsAsset
        {
            get { return m_Scene == SceneRegistry.PrefabScene; }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag, and null becomes "Untagged". Unity throws when the
            // tag is not defined in its tag manager.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is kept as the layer, unlike Unity, which only accepts layers in the range 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed)
                {
                    return false;
                }
                Transform t = transform;
                while (t != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    t = t.m_Parent;
                }
                return true;
            }
        }

        /// <summary>True when the object is active and its components get messages (not an asset).</summary>
        internal bool IsLive
        {
            get { return !IsAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            bool isLive = IsLive;
            if (wasLive != isLive)
            {
                EngineCore.HierarchyActivationChanged(this, isLive);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                return EnsureRectTransform();
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            Component c = (Component)Cloner.CreateInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineCore.ComponentAdded(c);
            return c;
        }

        /// <summary>Gives this object a RectTransform in place of its Transform, keeping its
        /// parent, children, place among its siblings and local values; returns it.</summary>
        internal RectTransform EnsureRectTransform()
        {
            RectTransform existing = m_Components[0] as RectTransform;
            if (existing != null)
            {
                return existing;
            }
            Transform old = (Transform)m_Components[0];
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            if (old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[0] = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectComponents(this, type, list, includeInactive, false);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectComponents(this, typeof(T), list, includeInactive, false);
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            Transform t = transform;
            while (t != null)
            {
                GameObject go = t.m_GameObject;
                if (go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
                t = t.m_Parent;
            }
            return null;
        }

        static void CollectComponents(GameObject go, Type type, List<Component> into, bool includeInactive, bool selfOnly)
        {
            if (!includeInactive && !selfOnly && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    into.Add(c);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                CollectComponents(child.m_GameObject, type, into, includeInactive, false);
            }
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method on every MonoBehaviour of this object; inactive objects get no messages.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = Messages.SendToObject(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                // The missing receiver is only written to standard output, where Unity logs it as
                // an error.
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding ----

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here, unlike Unity, which throws for an
            // undefined tag.
            foreach (GameObject go in EngineCore.LiveGameObjects())
            {
                if (go.m_Tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        // ---- internal ----

        internal void SetSceneRecursive(SceneData scene)
        {
            m_Scene = scene;
            foreach (Transform child in transform.m_Children)
            {
                child.m_GameObject.SetSceneRecursive(scene);
            }
        }
    }
}
