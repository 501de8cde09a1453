// Stand-in for the Unity engine: finding and calling messages (Awake, Update, SendMessage…) by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        /// <summary>
        /// FindMethod walks base types only up to MonoBehaviour, so a message declared on
        /// MonoBehaviour itself or on object is never found; each lookup, found or not, is cached
        /// per type, name and parameter count.
        /// </summary>
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name on the type or a base type (private too) taking
        /// `parameterCount` parameters (0 or 1); null when there is none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        /// <summary>With a value: a one-parameter method, else a parameterless one; without: a parameterless one.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            if (withValue)
            {
                return FindMethod(type, name, 1) ?? FindMethod(type, name, 0);
            }
            return FindMethod(type, name, 0) ?? FindMethod(type, name, 1);
        }

        /// <summary>Calls a parameterless message if the object has it; exceptions are logged.</summary>
        internal static object Send(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            return Call(target, m, null);
        }

        internal static object Send(object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1);
            if (m == null)
            {
                return null;
            }
            return Call(target, m, new object[] { arg });
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        /// <summary>SendMessage on one GameObject: every MonoBehaviour with a method of that name.</summary>
        internal static bool SendToObject(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(c.GetType(), name, value != null);
                if (m == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 1 ? new object[] { value } : null;
                if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
                {
                    Console.WriteLine("Failed to call function " + name + " of class " + c.GetType().Name + ": the parameter does not match.");
                    continue;
                }
                if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType)
                {
                    args = new object[] { Activator.CreateInstance(ps[0].ParameterType) };
                }
                Call(c, m, args);
            }
            return received;
        }

        /// <summary>Writes an exception as Unity's console shows it, and carries on.</summary>
        internal static void LogException(Exception e)
        {
            List<string> lines = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                string l = line.TrimEnd('\r');
                if (l.Length > 0 && !l.TrimStart().StartsWith("at System.Reflection.", StringComparison.Ordinal))
                {
                    lines.Add(l);
                }
            }
            // Unity reports script exceptions through its logging system (as Debug.LogException
            // does), while this stub writes them to standard output with Console.WriteLine,
            // leaving out empty lines and stack frames inside System.Reflection.
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + string.Join(Environment.NewLine, lines));
        }
    }
}
