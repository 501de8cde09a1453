// Stand-in for the Unity engine: the Animator (parameters, played state, timed animation events).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime;
        public float length;

        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }

    /// <summary>Keeps its parameters and the last played state. The host may give it a table
    /// trigger-or-state → (seconds, event method) (Host.AddAnimationEvent); that long after the
    /// trigger is set or the state played, the event is sent to its GameObject, as a clip's event
    /// would be.</summary>
    public class Animator : Behaviour, IEngineUpdate
    {
        const float DefaultStateLength = 0.5f;

        class PendingEvent
        {
            public float remaining;
            public string method;
        }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The event table, an object of its own so that copies made by Instantiate share it,
        /// as copies of an animator share Unity's controller asset.</summary>
        internal class EventTable : Object
        {
            internal readonly Dictionary<string, List<KeyValuePair<float, string>>> events = new Dictionary<string, List<KeyValuePair<float, string>>>();
        }

        internal EventTable eventTable = new EventTable();
        readonly List<PendingEvent> pending = new List<PendingEvent>();
        string stateName;
        float stateTime;
        float stateLength = DefaultStateLength;

        public AnimatorUpdateMode updateMode;
        public float speed = 1f;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (eventTable.events.ContainsKey(name))
            {
                // A transition on this trigger consumes it.
                parameters[name] = false;
                Schedule(name);
            }
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            this.stateName = stateName;
            stateLength = DefaultStateLength;
            List<KeyValuePair<float, string>> events;
            if (eventTable.events.TryGetValue(stateName, out events) && events.Count > 0)
            {
                stateLength = Mathf.Max(events[0].Key, 0f);
            }
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * stateLength;
            Schedule(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.stateName = stateName;
            info.length = stateLength;
            info.normalizedTime = stateLength > 0f ? stateTime / stateLength : 1f;
            return info;
        }

        void Schedule(string triggerOrState)
        {
            List<KeyValuePair<float, string>> events;
            if (!eventTable.events.TryGetValue(triggerOrState, out events))
            {
                return;
            }
            foreach (KeyValuePair<float, string> entry in events)
            {
                pending.Add(new PendingEvent { remaining = entry.Key, method = entry.Value });
            }
        }

        void IEngineUpdate.EngineUpdate()
        {
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            stateTime += dt;
            if (pending.Count == 0)
            {
                return;
            }
            List<PendingEvent> due = new List<PendingEvent>();
            foreach (PendingEvent e in pending)
            {
                e.remaining -= dt;
                if (e.remaining <= 0f)
                {
                    due.Add(e);
                }
            }
            foreach (PendingEvent e in due)
            {
                pending.Remove(e);
            }
            foreach (PendingEvent e in due)
            {
                if (this == null)
                {
                    return;
                }
                gameObject.SendMessage(e.method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static partial class Host
    {
        /// <summary>When trigger-or-state is set on (or played by) this animator, `seconds` later
        /// (its update mode's clock) it sends eventMethod to its GameObject.</summary>
        public static void AddAnimationEvent(Animator animator, string triggerOrState, float seconds, string eventMethod)
        {
            List<KeyValuePair<float, string>> events;
            if (!animator.eventTable.events.TryGetValue(triggerOrState, out events))
            {
                events = new List<KeyValuePair<float, string>>();
                animator.eventTable.events[triggerOrState] = events;
            }
            events.Add(new KeyValuePair<float, string>(seconds, eventMethod));
        }
    }
}
