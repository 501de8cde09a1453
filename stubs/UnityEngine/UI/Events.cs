// Stand-in for the Unity engine: UnityEvent and UnityAction (UnityEngine.Events).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A list of listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        public void Invoke()
        {
            // A copy, so listeners may add or remove listeners while the event runs.
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}
