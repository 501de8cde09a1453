// Stand-in for the Unity engine: the host's side of the UI event system. Unity has nothing like this file.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Whether a UI element is under the pointer, as EventSystem.IsPointerOverGameObject answers.
        /// The host sets and clears it; Host.Reset leaves it alone.</summary>
        public static bool PointerOverUI { get; set; }
    }
}
