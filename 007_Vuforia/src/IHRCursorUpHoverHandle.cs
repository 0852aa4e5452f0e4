/*
 * Event system handler interface for objects notified of cursor-up hover events.
 */
using UnityEngine.EventSystems;

public interface IHRCursorUpHoverHandle : IEventSystemHandler
{
    void OnCursorUpHover(PointerEventData eventData);
}
