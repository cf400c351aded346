// Stand-in for UnityEngine.Rigidbody (the engine is not rebuilt): keeps its values and the forces added; no solver moves it.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        public Vector3 centerOfMass { get; set; }
        public bool detectCollisions { get; set; } = true;

        // Continuous forces (Force, Acceleration) added since the last ClearForces; nothing integrates them.
        public Vector3 accumulatedForce { get; private set; }
        public Vector3 accumulatedTorque { get; private set; }
        public void ClearForces() { accumulatedForce = Vector3.zero; accumulatedTorque = Vector3.zero; }

        public Vector3 position
        {
            get => transform != null ? transform.position : Vector3.zero;
            set { if (transform != null) transform.position = value; }
        }
        public Quaternion rotation
        {
            get => transform != null ? transform.rotation : Quaternion.identity;
            set { if (transform != null) transform.rotation = value; }
        }
        public void MovePosition(Vector3 p) => position = p;
        public void MoveRotation(Quaternion r) => rotation = r;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: accumulatedForce += force * mass; break;
                default: accumulatedForce += force; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(rotation * force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) angularVelocity += torque;
            else accumulatedTorque += torque;
        }

        private bool m_Sleeping;
        public void Sleep() { m_Sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() => m_Sleeping = false;
        public bool IsSleeping() => m_Sleeping;
    }
}
