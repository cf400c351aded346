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
        public RigidbodyConstraints constraints { get; set; }

        // Continuous forces (Force, Acceleration) added; nothing integrates them.
        public Vector3 accumulatedForce { get; private set; }

        public Vector3 position
        {
            get => transform != null ? transform.position : Vector3.zero;
            set { if (transform != null) transform.position = value; }
        }
        public void MovePosition(Vector3 p) => position = p;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // Impulse and VelocityChange alter velocity at once and ignore constraints here;
                // Unity applies forces during the next physics step and keeps frozen axes still.
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: accumulatedForce += force * mass; break;
                default: accumulatedForce += force; break;
            }
        }
    }
}
