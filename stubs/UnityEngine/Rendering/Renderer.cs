// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and TrailRenderer (the engine is not rebuilt): they keep their materials, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        private Material[] m_Shared = new Material[0];
        private bool m_Instanced;

        public Material[] sharedMaterials
        {
            get => (Material[])m_Shared.Clone();
            set { m_Shared = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; }
        }

        public Material sharedMaterial
        {
            get => m_Shared.Length > 0 ? m_Shared[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Shared.Length; i++)
                        if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]);
                    m_Instanced = true;
                }
                return (Material[])m_Shared.Clone();
            }
            set => sharedMaterials = value;
        }

        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }
}
