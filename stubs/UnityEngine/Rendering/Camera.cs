// Stand-in for UnityEngine.Camera (the engine is not rebuilt): a pinhole model over Screen's size, no drawing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        private float m_Aspect = -1f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                // With no enabled camera tagged MainCamera this returns the first enabled one,
                // while Unity returns null.
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public int pixelWidth => Mathf.Max(1, (int)(Screen.width * rect.width));
        public int pixelHeight => Mathf.Max(1, (int)(Screen.height * rect.height));
        public float aspect
        {
            get => m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight;
            set => m_Aspect = value;
        }

        private Vector2 HalfExtent(float depth)
        {
            float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent(local.z);
            float x = half.x == 0f ? 0f : local.x / half.x;
            float y = half.y == 0f ? 0f : local.y / half.y;
            return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
        }
    }
}
