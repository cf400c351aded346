// Stand-in for UnityEngine.LightProbeGroup (the engine is not rebuilt): keeps its probe positions; nothing is lit.
namespace UnityEngine
{
    public class LightProbeGroup : Behaviour
    {
        public Vector3[] probePositions = new Vector3[0];
    }
}
