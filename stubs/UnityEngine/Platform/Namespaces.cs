// Stand-in for the Unity engine: namespaces the game imports without using them, each with one of Unity's types.
using System;

namespace UnityEngine.Analytics
{
    /// <summary>Unity Analytics; the game imports the namespace but calls nothing in it.</summary>
    public static class Analytics
    {
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Unity's assertions; the game imports the namespace but calls nothing in it.</summary>
    public static class Assert
    {
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Marks a field that was saved under another name; the game imports the namespace but uses nothing in it.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
