// Stand-in for the Unity engine: the physics step (moving bodies, first-contact messages) and ray queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        /// <summary>Every enabled collider of an active object that the ray meets, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Host.LiveColliders())
            {
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, maxDistance))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public static partial class Host
    {
        // Pairs that touched in the last step: (body, other collider) for collisions,
        // (own collider, other collider) for triggers. A pair is reported again only after it
        // has separated.
        static HashSet<(object, object)> touchingPairs = new HashSet<(object, object)>();

        static partial void ResetPhysics()
        {
            touchingPairs = new HashSet<(object, object)>();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
        }

        internal static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    live.Add(collider);
                }
            }
            return live;
        }

        struct Contact
        {
            public float time;
            public Collider own;
            public Collider other;
            public bool trigger;
        }

        /// <summary>Moves every non-kinematic body by its velocity (gravity added first) and sends
        /// OnCollisionEnter / OnTriggerEnter for the first step in which one of its colliders'
        /// swept box meets another collider; a body that meets a solid collider is put where it
        /// first touched. No rotation, no bounce.</summary>
        static partial void StepPhysics(float deltaTime)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body != null && !body.isKinematic && body.gameObject.activeInHierarchy)
                {
                    bodies.Add(body);
                }
            }
            if (bodies.Count == 0)
            {
                touchingPairs.Clear();
                return;
            }

            List<Collider> colliders = LiveColliders();
            Dictionary<Collider, Rigidbody> owners = new Dictionary<Collider, Rigidbody>();
            foreach (Collider collider in colliders)
            {
                owners[collider] = collider.attachedRigidbody;
            }

            HashSet<(object, object)> nowTouching = new HashSet<(object, object)>();
            foreach (Rigidbody body in bodies)
            {
                // An earlier body's messages may have stopped or removed this one.
                if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += Physics.gravity * deltaTime;
                }
                Vector3 delta = body.velocity * deltaTime;

                // Each own collider's box before the move; the body only translates, so its
                // boxes move by delta.
                List<Collider> own = new List<Collider>();
                List<Vector3> ownMin = new List<Vector3>();
                List<Vector3> ownMax = new List<Vector3>();
                foreach (Collider collider in colliders)
                {
                    if (owners[collider] == body)
                    {
                        Vector3 min, max;
                        collider.WorldBox(out min, out max);
                        own.Add(collider);
                        ownMin.Add(min);
                        ownMax.Add(max);
                    }
                }

                Vector3 before = body.transform.position;
                body.transform.position += delta;

                if (!body.detectCollisions)
                {
                    continue;
                }

                List<Contact> contacts = new List<Contact>();
                for (int i = 0; i < own.Count; i++)
                {
                    Vector3 half = (ownMax[i] - ownMin[i]) * 0.5f;
                    Vector3 start = (ownMax[i] + ownMin[i]) * 0.5f;
                    foreach (Collider other in colliders)
                    {
                        Rigidbody otherBody = owners[other];
                        if (otherBody == body || (otherBody != null && !otherBody.detectCollisions))
                        {
                            continue;
                        }
                        Vector3 min, max;
                        other.WorldBox(out min, out max);
                        float time;
                        Vector3 normal;
                        if (!Collider.RayBox(start, delta, min - half, max + half, out time, out normal) || time > 1f)
                        {
                            continue;
                        }
                        bool trigger = own[i].isTrigger || other.isTrigger;
                        (object, object) key = trigger ? ((object)own[i], (object)other) : ((object)body, (object)other);
                        if (nowTouching.Add(key) && !touchingPairs.Contains(key))
                        {
                            contacts.Add(new Contact { time = time, own = own[i], other = other, trigger = trigger });
                        }
                    }
                }

                contacts.Sort((a, b) => a.time.CompareTo(b.time));
                bool placed = false;
                foreach (Contact contact in contacts)
                {
                    // As continuous collision does, the body stops where it first meets a solid collider.
                    if (!contact.trigger && !placed && body != null)
                    {
                        body.transform.position = before + delta * contact.time;
                        placed = true;
                    }
                    SendContact(body, contact);
                }
            }
            touchingPairs = nowTouching;
        }

        static void SendContact(Rigidbody body, Contact contact)
        {
            if (body == null || contact.other == null || contact.own == null)
            {
                return;
            }
            Rigidbody otherBody = contact.other.attachedRigidbody;
            GameObject otherTarget = otherBody != null ? otherBody.gameObject : contact.other.gameObject;
            if (contact.trigger)
            {
                body.gameObject.SendMessage("OnTriggerEnter", contact.other, SendMessageOptions.DontRequireReceiver);
                if (otherTarget != null)
                {
                    otherTarget.SendMessage("OnTriggerEnter", contact.own, SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
            Vector3 otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
            Vector3 relative = body.velocity - otherVelocity;
            body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = contact.other, relativeVelocity = relative }, SendMessageOptions.DontRequireReceiver);
            if (otherTarget != null)
            {
                otherTarget.SendMessage("OnCollisionEnter", new Collision { collider = contact.own, relativeVelocity = -relative }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
