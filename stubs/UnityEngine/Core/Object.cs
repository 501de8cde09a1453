// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Object
    {
        static int nextInstanceID = 1;

        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyQueued;
        /// <summary>
        /// IDs here count up from 1 in creation order, so every object gets a positive ID; Unity
        /// gives objects made at runtime negative IDs, so code should treat an ID only as an
        /// identity to compare for equality.
        /// </summary>
        readonly int m_InstanceID = nextInstanceID++;

        public string name
        {
            // A destroyed object still returns its name here; in Unity, reading name on a
            // destroyed object throws MissingReferenceException.
            get
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null)
                {
                    return c.m_GameObject.m_Name;
                }
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null)
                {
                    c.m_GameObject.m_Name = value;
                    return;
                }
                m_Name = value;
            }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        // ---- null semantics: a destroyed object compares equal to null ----

        static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x);
            bool yAlive = IsAlive(y);
            if (!xAlive && !yAlive)
            {
                // both "null"; two distinct destroyed objects still differ as references, but
                // the usual case is comparing with the null literal
                return ReferenceEquals(y, null) || ReferenceEquals(x, null) || ReferenceEquals(x, y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        // ---- instantiation ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity, false);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        // ---- destruction ----

        /// <summary>Destroyed at the end of the current frame (the next frame's end when called between frames).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineCore.QueueDestroy(obj);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineCore.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null))
            {
                Component c = target as Component;
                go = ReferenceEquals(c, null) ? null : c.m_GameObject;
            }
            if (!IsAlive(go) || go.IsAsset)
            {
                return;
            }
            GameObject root = go.transform.root.gameObject;
            root.SetSceneRecursive(SceneRegistry.DontDestroyScene);
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in EngineCore.FindObjects(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in EngineCore.FindObjects(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }
    }
}
