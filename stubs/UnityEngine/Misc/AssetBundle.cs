// Stand-in for UnityEngine.AssetBundle (the engine is not rebuilt): an empty bundle named after its file.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
