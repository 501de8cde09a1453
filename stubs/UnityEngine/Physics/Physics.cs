// Stand-in for the Unity engine: the physics step (moving bodies, first-contact messages) and ray queries.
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
            public Vector3 normal;
            public Collider own;
            public Collider other;
            public bool trigger;
        }

        /// <summary>Turns every non-kinematic body by its angularVelocity and moves it by its velocity
        /// (gravity added first), and sends OnCollisionEnter / OnTriggerEnter for the first step in
        /// which one of its colliders' swept box meets another collider. A body stops where it first
        /// meets the face of a solid collider and loses its speed into that face, so it slides and
        /// falls on under gravity. No friction, no restitution.</summary>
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
                Vector3 turn = body.angularVelocity * deltaTime;
                if (turn != Vector3.zero)
                {
                    body.transform.rotation = Quaternion.AngleAxis(turn.magnitude * Mathf.Rad2Deg, turn) * body.transform.rotation;
                }
                Vector3 delta = body.velocity * deltaTime;
                Vector3 before = body.transform.position;

                if (!body.detectCollisions)
                {
                    body.transform.position += delta;
                    continue;
                }

                // Each own collider's boxes, turned, before the move sweep along delta; where the
                // whole boxes meet, the earliest meeting of their pieces is the contact.
                List<Contact> contacts = new List<Contact>();
                foreach (Collider own in colliders)
                {
                    if (owners[own] != body)
                    {
                        continue;
                    }
                    List<(Vector3 min, Vector3 max)> ownPieces = own.Pieces();
                    Vector3 ownMin, ownMax;
                    own.WorldBox(out ownMin, out ownMax);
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
                        if (!Sweep(ownMin, ownMax, delta, min, max, out time, out normal))
                        {
                            continue;
                        }
                        time = float.PositiveInfinity;
                        List<(Vector3 min, Vector3 max)> otherPieces = other.Pieces();
                        foreach ((Vector3 min, Vector3 max) mine in ownPieces)
                        {
                            foreach ((Vector3 min, Vector3 max) theirs in otherPieces)
                            {
                                float pieceTime;
                                Vector3 pieceNormal;
                                if (Sweep(mine.min, mine.max, delta, theirs.min, theirs.max, out pieceTime, out pieceNormal) && pieceTime < time)
                                {
                                    time = pieceTime;
                                    normal = pieceNormal;
                                }
                            }
                        }
                        if (time <= 1f)
                        {
                            contacts.Add(new Contact { time = time, normal = normal, own = own, other = other, trigger = own.isTrigger || other.isTrigger });
                        }
                    }
                }
                contacts.Sort((a, b) => a.time.CompareTo(b.time));

                // The first solid face the move enters stops it; a box that starts inside another
                // (time 0) is not held.
                float stop = 1f;
                Vector3 face = Vector3.zero;
                foreach (Contact contact in contacts)
                {
                    if (!contact.trigger && contact.time > 0f && Vector3.Dot(delta, contact.normal) < 0f)
                    {
                        stop = contact.time;
                        face = contact.normal;
                        break;
                    }
                }
                body.transform.position = before + delta * stop;

                // A pair is reported once, at its earliest contact, if the move reaches it.
                foreach (Contact contact in contacts)
                {
                    (object, object) key = contact.trigger ? ((object)contact.own, (object)contact.other) : ((object)body, (object)contact.other);
                    if (contact.time <= stop && nowTouching.Add(key) && !touchingPairs.Contains(key))
                    {
                        SendContact(body, contact);
                    }
                }
                if (body != null && !body.isKinematic && Vector3.Dot(body.velocity, face) < 0f)
                {
                    body.velocity -= face * Vector3.Dot(body.velocity, face);
                }
            }
            touchingPairs = nowTouching;
        }

        /// <summary>Where, as a part of delta, the moving box first meets the still one.</summary>
        static bool Sweep(Vector3 ownMin, Vector3 ownMax, Vector3 delta, Vector3 min, Vector3 max, out float time, out Vector3 normal)
        {
            Vector3 half = (ownMax - ownMin) * 0.5f;
            return Collider.RayBox((ownMax + ownMin) * 0.5f, delta, min - half, max + half, out time, out normal) && time <= 1f;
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
