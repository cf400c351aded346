// Stand-in for UnityEngine.Ray (the engine is not rebuilt).
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get; set; }

        public override string ToString() => "Origin: " + origin + ", Dir: " + m_Direction;
    }
}
