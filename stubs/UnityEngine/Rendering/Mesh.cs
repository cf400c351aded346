// Stand-in for UnityEngine.Mesh and MeshFilter (the engine is not rebuilt): a mesh keeps its arrays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int subMeshCount
        {
            get => m_SubMeshes.Count;
            set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); while (m_SubMeshes.Count > System.Math.Max(1, value)) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1); }
        }

        /// <summary>
        /// An out-of-range submesh throws here, where Unity logs an error; SetTriangles also skips
        /// Unity's check that indices stay below the vertex count.
        /// </summary>
        public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();
        public void SetTriangles(int[] triangles, int submesh) => m_SubMeshes[submesh] = (int[])triangles.Clone();

        internal Mesh Copy()
        {
            var m = new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone() };
            m.m_SubMeshes = new List<int[]>();
            foreach (var t in m_SubMeshes) m.m_SubMeshes.Add((int[])t.Clone());
            return m;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Instanced;

        public Mesh mesh
        {
            get
            {
                if (!m_Instanced) { m_Mesh = m_Mesh == null ? new Mesh() : m_Mesh.Copy(); m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }
}
