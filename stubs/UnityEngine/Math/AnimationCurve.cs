// Stand-in for the Unity engine: keyframed curves evaluated by cubic Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    /// <summary>Keys kept sorted by time. Before the first key and after the last the curve holds
    /// that key's value.</summary>
    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>A copy of the keys; assigning replaces them all.</summary>
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys.Clear();
                if (value != null)
                {
                    m_Keys.AddRange(value);
                    m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
                }
            }
        }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        /// <summary>Inserts the key in time order; returns its index, or -1 if a key already sits at that time.</summary>
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time)
            {
                i++;
            }
            if (i < m_Keys.Count && m_Keys[i].time == key.time)
            {
                return -1;
            }
            m_Keys.Insert(i, key);
            return i;
        }

        /// <summary>Replaces the key at index and returns its index after re-sorting by time.</summary>
        public int MoveKey(int index, Keyframe key)
        {
            m_Keys.RemoveAt(index);
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time)
            {
                i++;
            }
            m_Keys.Insert(i, key);
            return i;
        }

        /// <summary>Sets the key's in and out tangents to one slope, the mean of the slopes to its
        /// neighbours, so the curve passes through it smoothly. weight is accepted and not used.</summary>
        public void SmoothTangents(int index, float weight)
        {
            if (index < 0 || index >= m_Keys.Count || m_Keys.Count < 2)
            {
                return;
            }
            Keyframe key = m_Keys[index];
            float slope;
            if (index == 0)
            {
                slope = Slope(m_Keys[0], m_Keys[1]);
            }
            else if (index == m_Keys.Count - 1)
            {
                slope = Slope(m_Keys[index - 1], m_Keys[index]);
            }
            else
            {
                slope = (Slope(m_Keys[index - 1], key) + Slope(key, m_Keys[index + 1])) * 0.5f;
            }
            key.inTangent = slope;
            key.outTangent = slope;
            m_Keys[index] = key;
        }

        static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt != 0f ? (b.value - a.value) / dt : 0f;
        }

        /// <summary>Cubic Hermite between the two keys around time, using the first key's
        /// outTangent and the second's inTangent (slopes in value per second). A tangent of
        /// float.MaxValue or infinity holds the first key's value until the next key.</summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0)
            {
                return 0f;
            }
            if (n == 1 || time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[n - 1].time)
            {
                return m_Keys[n - 1].value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            if (IsStep(k0.outTangent) || IsStep(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        static bool IsStep(float tangent)
        {
            return float.IsInfinity(tangent) || float.IsNaN(tangent) || Math.Abs(tangent) >= float.MaxValue;
        }
    }
}
