// Stand-in for the Unity engine: an infinite plane, the points p with Dot(normal, p) + distance = 0.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        /// <summary>Unity's (normal, d) form: the plane Dot(normal, p) + d = 0, so
        /// new Plane(Vector3.forward, 5) is the plane z = -5.</summary>
        public Plane(Vector3 inNormal, float d)
        {
            m_Normal = inNormal.normalized;
            m_Distance = d;
        }

        /// <summary>enter is the distance along the ray to the plane. It is set even when the
        /// plane lies behind the origin (then negative, and the result is false); a ray parallel
        /// to the plane gives false with enter 0.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, m_Normal);
            float toPlane = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }

        public override string ToString()
        {
            return "(normal:" + m_Normal.ToString() + ", distance:" + m_Distance.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ")";
        }
    }
}
