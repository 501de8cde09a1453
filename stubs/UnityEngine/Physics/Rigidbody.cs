// Stand-in for the Unity engine: the rigid body that the physics step moves.

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    /// <summary>A body moved by Host.StepPhysics: velocity (plus gravity) and angularVelocity each
    /// fixed step, stopped by solid colliders.</summary>
    public class Rigidbody : Component
    {
        Vector3 angularVelocity_;

        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;
        public float mass = 1f;
        public float maxAngularVelocity = 7f;

        public Vector3 angularVelocity
        {
            get { return angularVelocity_; }
            set { angularVelocity_ = Vector3.ClampMagnitude(value, maxAngularVelocity); }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once here, while Unity applies the force during the next physics
            // step.
            velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity = angularVelocity_ + Change(torque, mode);
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddTorque(new Vector3(x, y, z), mode);
        }

        public void MovePosition(Vector3 position)
        {
            // Sets the position at once, while Unity moves the body during the next physics step.
            transform.position = position;
        }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.VelocityChange:
                    return amount;
                case ForceMode.Impulse:
                    return amount / m;
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                default:
                    return amount * (Time.fixedDeltaTime / m);
            }
        }
    }
}
