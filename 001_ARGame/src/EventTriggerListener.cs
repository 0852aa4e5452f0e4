/*
 * Routes pointer clicks and presses on an object to two delegate fields. Get reuses the listener
 * already on the object or adds one, so repeated calls share a single component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 事件监听: hands an object's pointer click and pointer down on to delegates.
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // With no delegate set, the event does nothing.
        if (onClick != null) onClick(gameObject);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }
}
