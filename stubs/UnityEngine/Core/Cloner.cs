// Stand-in for the Unity engine: Instantiate's copy of objects, done as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A new instance: by its parameterless constructor (field initializers run), or
        /// uninitialized when the type has none.</summary>
        internal static object CreateInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
            try
            {
                return ctor.Invoke(null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation, bool placeAt)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceRoot = sourceComponent.m_GameObject;
            }
            if (sourceRoot == null)
            {
                // a ScriptableObject or another asset: a field-by-field copy
                Object copy = (Object)CreateInstance(original.GetType());
                Dictionary<object, object> none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CopySerializedFields(original, copy, none, 0);
                copy.m_Name = original.m_Name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Messages.Send(copy, "Awake");
                    Messages.Send(copy, "OnEnable");
                }
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = new List<GameObject>();
            GameObject root = CopyHierarchy(sourceRoot, null, map, sources);
            root.m_Name = sourceRoot.m_Name + "(Clone)";

            // components: new instances first, so references between them can be pointed at the copies
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            foreach (GameObject src in sources)
            {
                GameObject dst = (GameObject)map[src];
                foreach (Component c in src.m_Components)
                {
                    if (c.m_Destroyed || c is Transform)
                    {
                        continue;
                    }
                    Component copy = (Component)CreateInstance(c.GetType());
                    copy.m_GameObject = dst;
                    dst.m_Components.Add(copy);
                    map[c] = copy;
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                }
            }
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Behaviour b = pair.Key as Behaviour;
                if (b != null)
                {
                    ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
                InvokeCallback(pair.Key, "OnBeforeSerialize");
                CopySerializedFields(pair.Key, pair.Value, map, 0);
            }

            // place the copy
            Transform t = root.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                root.SetSceneRecursive(parent.m_GameObject.m_Scene);
                if (worldSpace)
                {
                    t.position = sourceRoot.transform.position;
                    t.rotation = sourceRoot.transform.rotation;
                }
            }
            else
            {
                root.SetSceneRecursive(SceneRegistry.SceneForNewObjects);
                t.m_LocalPosition = sourceRoot.transform.position;
                t.m_LocalRotation = sourceRoot.transform.rotation;
            }
            if (placeAt)
            {
                t.position = position;
                t.rotation = rotation;
            }

            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                EngineCore.RegisterComponent(pair.Value);
            }
            if (EngineCore.s_DeferAwake == 0 && root.IsLive)
            {
                EngineCore.HierarchyActivationChanged(root, true);
            }

            if (sourceComponent != null)
            {
                return (Object)map[sourceComponent];
            }
            return root;
        }

        static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> sources)
        {
            GameObject dst = new GameObject(src.m_Name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Transform st = src.transform;
            Transform dt = dst.transform;
            if (st is RectTransform srt)
            {
                RectTransform drt = dst.EnsureRectTransform();
                drt.anchorMin = srt.anchorMin;
                drt.anchorMax = srt.anchorMax;
                drt.anchoredPosition = srt.anchoredPosition;
                drt.sizeDelta = srt.sizeDelta;
                drt.pivot = srt.pivot;
                dt = drt;
            }
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
            }
            map[src] = dst;
            map[st] = dt;
            sources.Add(src);
            foreach (Transform child in st.m_Children)
            {
                CopyHierarchy(child.m_GameObject, dt, map, sources);
            }
            return dst;
        }

        // ---- field copying ----

        static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)
                && t.Assembly == typeof(Object).Assembly;
        }

        static bool IsCoreLibrary(Type t)
        {
            return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(false))
            {
                if (a.GetType().Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether Unity's serializer would write this field: public or [SerializeField], not
        /// static, const, readonly or [NonSerialized]. Fields of engine types are all kept.</summary>
        static bool IsSerializedField(FieldInfo f, bool engineDeclared)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (engineDeclared)
            {
                return true;
            }
            if (f.IsInitOnly)
            {
                return false;
            }
            return f.IsPublic || HasAttribute(f, "SerializeField");
        }

        /// <summary>Whether values of this type are copied (else the field keeps its initial value).</summary>
        static bool IsCopyableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElementType(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return IsEngineType(t) || t.IsSerializable;
            }
            // Interface, abstract and object-typed fields are not copied here, even when marked
            // [SerializeReference], so the clone keeps their initial values. Unity's serializer
            // copies such fields and keeps the runtime type of the value.
            if (t.IsInterface || t.IsAbstract || t == typeof(object))
            {
                return false;
            }
            if (IsEngineType(t))
            {
                return true;
            }
            return t.IsSerializable && !IsCoreLibrary(t);
        }

        static bool IsElementType(Type t)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                return false;
            }
            return IsCopyableType(t);
        }

        /// <summary>Copies the serialized fields of `src` into `dst` (same type), base classes too.</summary>
        static void CopySerializedFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                    || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform))
                {
                    continue;
                }
                bool engineDeclared = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(DeclaredFields))
                {
                    if (!IsSerializedField(f, engineDeclared) || !IsCopyableType(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(src);
                    f.SetValue(dst, CopyValue(value, map, depth));
                }
            }
            InvokeCallback(dst, "OnAfterDeserialize");
        }

        static void InvokeCallback(object target, string method)
        {
            foreach (Type i in target.GetType().GetInterfaces())
            {
                if (i.Name == "ISerializationCallbackReceiver")
                {
                    MethodInfo m = i.GetMethod(method);
                    if (m != null)
                    {
                        Messages.Call(target, m, null);
                    }
                    return;
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null list, array or plain serializable object stays null in the copy. Unity's
            // serializer gives the clone an empty list or array, or a new default object, in such
            // fields.
            if (value == null)
            {
                return null;
            }
            Type t = value.GetType();
            // Structs are returned whole. Object references inside them are not pointed at the
            // copies, and their unserialized fields keep their values. Unity's serializer copies
            // only a struct's serialized fields and remaps its references into the cloned
            // hierarchy.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType)
            {
                return value;
            }
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in source)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (!IsCopyableType(t))
            {
                return value;
            }
            InvokeCallback(value, "OnBeforeSerialize");
            object result = CreateInstance(t);
            CopySerializedFields(value, result, map, depth + 1);
            return result;
        }
    }
}
