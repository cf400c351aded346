// Stand-in for UnityEngine.Texture, Texture2D and Sprite (the engine is not rebuilt): blank placeholders.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
    }
}
