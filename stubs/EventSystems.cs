// Stand-in for UnityEngine.EventSystems (pointer and drag handlers, PointerEventData); written for
// this project's stand-in, not Unity's code.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// Holds only position and press camera; Unity's also carries delta, button, raycast results
    /// and more.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }
}
