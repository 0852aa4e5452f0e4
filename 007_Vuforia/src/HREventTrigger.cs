/*
 * Relays pointer enter, exit and click from the Unity event system, plus the cursor-down-hover
 * callback, to four UnityEvents that can be wired in the Inspector. Each event receives the
 * PointerEventData that came with the callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HREventTrigger : MonoBehaviour, IHRCursorDownHoverHandle, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Serializable]
    public class PointerEvent : UnityEvent<PointerEventData>
    { }

    // Demo条件悬浮某物体时Execute函数
    public PointerEvent onHover = new PointerEvent();
    public PointerEvent onEnter = new PointerEvent();
    public PointerEvent onExit = new PointerEvent();
    public PointerEvent onClick = new PointerEvent();

    /// <summary>
    /// Called through the IHRCursorDownHoverHandle interface, for example when
    /// HRExecuteEventsExtension.pointerDownHoverHandle is executed on this object.
    /// </summary>
    public void OnCursorDownHover(PointerEventData eventData)
    {
        if (onHover != null)
        {
            onHover.Invoke(eventData);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter.Invoke(eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit.Invoke(eventData);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick.Invoke(eventData);
        }
    }
}
