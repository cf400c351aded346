/*
 * Reapplies a stored lightmap index and scale/offset to each listed renderer when the object
 * wakes. The entries are serialized with the component. Nothing runs when the list is null or
 * empty.
 */
using UnityEngine;

public class SceneAssetBundleLightmaps : MonoBehaviour {
    [System.Serializable]
    private struct RendererInfo
    {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }

    [SerializeField]
    private RendererInfo[] m_RendererInfo;

    void Awake()
    {
        if (m_RendererInfo == null || m_RendererInfo.Length == 0)
            return;

        ApplyRendererInfo(m_RendererInfo);
    }

    /// <summary>
    /// Each entry is applied to its own renderer, so any renderer in the list must be assigned.
    /// </summary>
    static void ApplyRendererInfo(RendererInfo[] infos)
    {
        for (int i = 0; i < infos.Length; ++i)
        {
            var info = infos[i];
            info.renderer.lightmapIndex = info.lightmapIndex;
            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
        }
    }
}
