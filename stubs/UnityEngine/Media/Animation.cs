// Stand-in for the Unity engine: legacy Animation, its states and clips (curves sampled onto the object).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    /// <summary>A clip: curves bound to a component's property under a child path. Its length is
    /// its last key's time.</summary>
    public class AnimationClip : Object
    {
        class Binding
        {
            public string path;
            public Type type;
            public string property;
            public AnimationCurve curve;
        }

        readonly List<Binding> bindings = new List<Binding>();

        public bool legacy;

        public float length
        {
            get
            {
                float last = 0f;
                foreach (Binding binding in bindings)
                {
                    foreach (Keyframe key in binding.curve.keys)
                    {
                        last = Mathf.Max(last, key.time);
                    }
                }
                return last;
            }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // Unity applies SetCurve at runtime only to clips marked legacy, but this stub stores
            // the curve whatever `legacy` is. As in Unity, a null curve only removes the existing
            // binding for that path, type and property.
            bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
            if (curve != null)
            {
                bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
            }
        }

        /// <summary>Flips the sign of rotation keys where needed so each key is on the same
        /// side as the one before it (the shortest turn between them).</summary>
        public void EnsureQuaternionContinuity()
        {
            foreach (Binding w in bindings)
            {
                if (!w.property.EndsWith(".w"))
                {
                    continue;
                }
                string stem = w.property.Substring(0, w.property.Length - 1);
                AnimationCurve[] parts = new AnimationCurve[4];
                string[] names = { "x", "y", "z", "w" };
                for (int i = 0; i < 4; i++)
                {
                    Binding b = bindings.Find(o => o.path == w.path && o.type == w.type && o.property == stem + names[i]);
                    parts[i] = b != null ? b.curve : null;
                }
                if (Array.IndexOf(parts, null) >= 0)
                {
                    continue;
                }
                Keyframe[][] keys = new Keyframe[4][];
                for (int i = 0; i < 4; i++)
                {
                    keys[i] = parts[i].keys;
                }
                int count = keys[0].Length;
                if (keys[1].Length != count || keys[2].Length != count || keys[3].Length != count)
                {
                    continue;
                }
                for (int k = 1; k < count; k++)
                {
                    float dot = 0f;
                    for (int i = 0; i < 4; i++)
                    {
                        dot += keys[i][k - 1].value * keys[i][k].value;
                    }
                    if (dot < 0f)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            keys[i][k].value = -keys[i][k].value;
                        }
                    }
                }
                for (int i = 0; i < 4; i++)
                {
                    parts[i].keys = keys[i];
                }
            }
        }

        /// <summary>Applies every curve's value at `time` to the object: Transform's localPosition,
        /// localRotation and localScale parts, or any other component's
        /// field or property of that name ("m_Alpha" names alpha).</summary>
        public void SampleAnimation(GameObject go, float time)
        {
            foreach (Binding binding in bindings)
            {
                Transform target = string.IsNullOrEmpty(binding.path) ? go.transform : go.transform.Find(binding.path);
                if (target == null)
                {
                    continue;
                }
                float value = binding.curve.Evaluate(time);
                if (binding.type == typeof(Transform))
                {
                    SampleTransform(target, binding.property, value);
                }
                else
                {
                    Component component = target.GetComponent(binding.type);
                    if (component != null)
                    {
                        SetMember(component, binding.property, value);
                    }
                }
            }
        }

        static void SampleTransform(Transform t, string property, float value)
        {
            int dot = property.LastIndexOf('.');
            if (dot < 0)
            {
                return;
            }
            string stem = property.Substring(0, dot).Replace("m_", "");
            int part = "xyzw".IndexOf(property[dot + 1]);
            if (part < 0)
            {
                return;
            }
            stem = stem.Length > 0 ? char.ToLowerInvariant(stem[0]) + stem.Substring(1) : stem;
            if (stem == "localPosition")
            {
                Vector3 v = t.localPosition;
                v[part] = value;
                t.localPosition = v;
            }
            else if (stem == "localScale")
            {
                Vector3 v = t.localScale;
                v[part] = value;
                t.localScale = v;
            }
            else if (stem == "localRotation")
            {
                // The four parts are written one by one; a full set ends normalised.
                Quaternion q = t.localRotation;
                q[part] = value;
                t.localRotation = part == 3 ? Quaternion.Normalize(q) : q;
            }
        }

        /// <summary>
        /// The curve is written through reflection to any public or non-public field or property,
        /// matched without regard to case and with a leading "m_" dropped. Unity binds curves only
        /// to serialized fields, not to C# properties as this stub does.
        /// </summary>
        static void SetMember(Component component, string property, float value)
        {
            string name = property.StartsWith("m_") ? property.Substring(2) : property;
            Type type = component.GetType();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            PropertyInfo prop = type.GetProperty(name, flags);
            if (prop != null && prop.CanWrite)
            {
                prop.SetValue(component, Convert(value, prop.PropertyType));
                return;
            }
            FieldInfo field = type.GetField(name, flags);
            if (field != null)
            {
                field.SetValue(component, Convert(value, field.FieldType));
            }
        }

        static object Convert(float value, Type type)
        {
            if (type == typeof(bool))
            {
                return value > 0.5f;
            }
            if (type == typeof(int))
            {
                return (int)Math.Round(value);
            }
            if (type == typeof(double))
            {
                return (double)value;
            }
            return value;
        }
    }

    /// <summary>One clip's playback in an Animation: time, speed, and whether it is playing.</summary>
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        /// <summary>Lengths per second: speed / length.</summary>
        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }
    }

    /// <summary>Legacy animation: Play runs a clip (by name, or the default clip) for its length
    /// on scaled time, sampling its curves onto the object each frame.</summary>
    public class Animation : Behaviour, IEngineUpdate
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.enabled); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = State(name);
            return state != null && state.enabled;
        }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = State(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            // There is one layer, so both modes stop every other state.
            foreach (AnimationState other in states)
            {
                if (other != state)
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            // Unity's Animation component refuses a clip not marked legacy and warns, but this
            // stub plays any clip. A state that is already playing keeps its time, as in Unity.
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = states.Find(s => s.name == newName);
            if (state == null)
            {
                state = new AnimationState { name = newName };
                states.Add(state);
            }
            state.clip = clip;
        }

        AnimationState State(string name)
        {
            AnimationState state = states.Find(s => s.name == name);
            if (state == null && clip != null && clip.name == name)
            {
                state = new AnimationState { name = name, clip = clip };
                states.Add(state);
            }
            return state;
        }

        void IEngineUpdate.EngineUpdate()
        {
            foreach (AnimationState state in states.ToArray())
            {
                if (!state.enabled || state.clip == null)
                {
                    continue;
                }
                state.time += Time.deltaTime * state.speed;
                // Every state here plays once. When its time reaches the clip's length, or drops
                // below 0 under a negative speed, the state is sampled at the clamped end, then
                // disabled and rewound. Unity instead follows the clip's or state's wrapMode, for
                // example looping under WrapMode.Loop.
                bool finished = state.time >= state.length || state.time < 0f;
                float sampleTime = Mathf.Clamp(state.time, 0f, state.length);
                state.clip.SampleAnimation(gameObject, sampleTime);
                if (finished)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
        }
    }
}
