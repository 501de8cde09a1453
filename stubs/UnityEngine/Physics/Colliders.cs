// Stand-in for the Unity engine: colliders, their world bounds and ray tests.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A collider's world bounds are an axis-aligned box built from its shape and its
    /// object's Transform; ray tests and the physics step use that box.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        /// <summary>The nearest Rigidbody on this object or up its parents, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>Ray against the world bounds; as in Unity, a ray starting inside does not hit.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 min, max;
            WorldBox(out min, out max);
            Vector3 o = ray.origin;
            if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z)
            {
                return false;
            }
            float distance;
            Vector3 normal;
            if (!RayBox(ray.origin, ray.direction, min, max, out distance, out normal) || distance > maxDistance)
            {
                return false;
            }
            hitInfo.point = ray.origin + ray.direction * distance;
            hitInfo.distance = distance;
            hitInfo.normal = normal;
            hitInfo.collider = this;
            return true;
        }

        /// <summary>The axis-aligned world box around this collider.</summary>
        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = transform.position;
            max = min;
        }

        /// <summary>The box around the given local-space box's eight corners in world space.</summary>
        internal void LocalBoxToWorld(Vector3 center, Vector3 halfSize, out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    center.x + ((i & 1) == 0 ? -halfSize.x : halfSize.x),
                    center.y + ((i & 2) == 0 ? -halfSize.y : halfSize.y),
                    center.z + ((i & 4) == 0 ? -halfSize.z : halfSize.z));
                Vector3 world = t.TransformPoint(corner);
                min = Vector3.Min(min, world);
                max = Vector3.Max(max, world);
            }
        }

        /// <summary>The boxes the physics step sweeps: the world box, or, for a capsule, up to eight
        /// boxes along its length, so a long turned capsule is not taken as its whole box.</summary>
        internal virtual List<(Vector3 min, Vector3 max)> Pieces()
        {
            Vector3 min, max;
            WorldBox(out min, out max);
            return new List<(Vector3 min, Vector3 max)> { (min, max) };
        }

        internal float MaxScale()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        /// <summary>Slab test of a ray (or, with a unit-free direction, a segment) against a box:
        /// the entry distance along direction (0 when it starts inside) and the face normal.</summary>
        internal static bool RayBox(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = direction[axis];
                if (Mathf.Abs(d) < 1e-12f)
                {
                    if (o < min[axis] || o > max[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o) / d;
                float t2 = (max[axis] - o) / d;
                float sign = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    sign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            if (normal == Vector3.zero)
            {
                normal = -direction.normalized;
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBoxToWorld(center, size * 0.5f, out min, out max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = radius * MaxScale();
            Vector3 extent = new Vector3(r, r, r);
            min = c - extent;
            max = c + extent;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The axis the capsule runs along: 0 = x, 1 = y, 2 = z.</summary>
        public int direction = 1;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 a, b, extent;
            Segment(out a, out b, out extent);
            min = Vector3.Min(a, b) - extent;
            max = Vector3.Max(a, b) + extent;
        }

        internal override List<(Vector3 min, Vector3 max)> Pieces()
        {
            Vector3 a, b, extent;
            Segment(out a, out b, out extent);
            int count = Mathf.Clamp(Mathf.CeilToInt(Vector3.Distance(a, b) / (2f * extent.x)), 1, 8);
            List<(Vector3 min, Vector3 max)> pieces = new List<(Vector3 min, Vector3 max)>();
            for (int i = 0; i < count; i++)
            {
                Vector3 p = Vector3.Lerp(a, b, i / (float)count);
                Vector3 q = Vector3.Lerp(a, b, (i + 1) / (float)count);
                pieces.Add((Vector3.Min(p, q) - extent, Vector3.Max(p, q) + extent));
            }
            return pieces;
        }

        /// <summary>The world ends of the capsule's inner segment, and its radius as an extent.</summary>
        void Segment(out Vector3 a, out Vector3 b, out Vector3 extent)
        {
            Vector3 axis = Vector3.zero;
            axis[Mathf.Clamp(direction, 0, 2)] = 1f;
            float half = Mathf.Max(height * 0.5f - radius, 0f);
            a = transform.TransformPoint(center + axis * half);
            b = transform.TransformPoint(center - axis * half);
            float r = radius * MaxScale();
            extent = new Vector3(r, r, r);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    /// <summary>What OnCollisionEnter receives: the other collider and its body.</summary>
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }
}
