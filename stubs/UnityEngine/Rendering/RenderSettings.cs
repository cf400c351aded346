// Stand-in for UnityEngine.RenderSettings and QualitySettings (the engine is not rebuilt): they keep the values set.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }
}
