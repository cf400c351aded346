// Stand-in for UnityEngine.Collision and ContactPoint (the engine is not rebuilt): a test builds one and passes it to OnCollision*.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity = default, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts ?? new ContactPoint[0];
        }

        public Collider collider { get; set; }
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public int contactCount => contacts.Length;
        public ContactPoint GetContact(int index) => contacts[index];
        /// <summary>
        /// Always the collider's object here; Unity gives the attached Rigidbody's object when
        /// there is one.
        /// </summary>
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
