// Stand-in for Unity UI Extensions' TextPic (a Text with inline icons): a plain Text.
namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text { }
}
