// Stand-in for UnityEngine.Light, Projector and TextMesh (the engine is not rebuilt): they keep their settings; nothing is lit or drawn.
namespace UnityEngine
{
    public class Light : Behaviour { }

    public class Projector : Behaviour { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
