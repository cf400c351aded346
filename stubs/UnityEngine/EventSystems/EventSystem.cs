// Stand-in for UnityEngine.EventSystems (UIBehaviour, EventSystem, event data, handler interfaces); no input module runs: tests call the handlers.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Event types are named as in Unity, but unlike Unity's, these handler interfaces declare no
    /// methods.
    /// </summary>
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { }
    public interface IPointerUpHandler : IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { }
    public interface IEndDragHandler : IEventSystemHandler { }
}
