// Stand-in for UnityEngine.Handheld (the engine is not rebuilt): vibration does nothing.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
