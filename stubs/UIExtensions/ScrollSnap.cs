// Stand-in for Unity UI Extensions' HorizontalScrollSnap and VerticalScrollSnap: keeps the pages and the current page; nothing scrolls on screen.
namespace UnityEngine.UI.Extensions
{
    public abstract class ScrollSnapBase : MonoBehaviour
    {
        int page = -1;

        // Pages are the children of the ScrollRect's content, or of this object when there is none.
        Transform Container
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                return scroll != null && scroll.content != null ? scroll.content : transform;
            }
        }

        public void AddChild(GameObject go) => go.transform.SetParent(Container, false);
        public void ChangePage(int screenIndex) => page = Mathf.Clamp(screenIndex, 0, Mathf.Max(0, Container.childCount - 1));
        public void GoToScreen(int screenIndex) => ChangePage(screenIndex);
    }

    public class HorizontalScrollSnap : ScrollSnapBase { }

    public class VerticalScrollSnap : ScrollSnapBase { }
}
