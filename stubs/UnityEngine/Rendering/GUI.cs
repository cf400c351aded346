// Stand-in for UnityEngine.GUI (the engine is not rebuilt): immediate-mode drawing draws nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}
