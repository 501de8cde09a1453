// Stand-in for the Unity engine: the log, written to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>The stand-in runs as a release build.</summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(null, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix == null ? text : prefix + text);
        }
    }
}
