/*
 * Event system handler interface for objects notified of cursor-down hover events.
 */
using UnityEngine.EventSystems;

public interface IHRCursorDownHoverHandle : IEventSystemHandler
{
    void OnCursorDownHover(PointerEventData eventData);

}
