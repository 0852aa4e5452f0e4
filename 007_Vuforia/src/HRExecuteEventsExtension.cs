/*
 * Supplies cached ExecuteEvents callbacks for the two custom cursor hover interfaces. The event
 * system can then call OnCursorDownHover or OnCursorUpHover on a target without a new delegate
 * each time. Each callback first casts the base event data to PointerEventData.
 */
using UnityEngine.EventSystems;

public static class HRExecuteEventsExtension
{
    private static readonly ExecuteEvents.EventFunction<IHRCursorDownHoverHandle> m_controllerDownHoverHandle = ExecuteDownHover;

    private static void ExecuteDownHover(IHRCursorDownHoverHandle handle, BaseEventData eventData)
    {
        // ValidateEventData throws if the data is not a PointerEventData.
        handle.OnCursorDownHover(ExecuteEvents.ValidateEventData<PointerEventData>(eventData));
    }

    public static ExecuteEvents.EventFunction<IHRCursorDownHoverHandle> pointerDownHoverHandle
    {
        get { return m_controllerDownHoverHandle; }
    }

    private static readonly ExecuteEvents.EventFunction<IHRCursorUpHoverHandle> m_controllerUpHoverHandle = ExecuteUpHover;

    private static void ExecuteUpHover(IHRCursorUpHoverHandle handle, BaseEventData eventData)
    {
        handle.OnCursorUpHover(ExecuteEvents.ValidateEventData<PointerEventData>(eventData));
    }

    public static ExecuteEvents.EventFunction<IHRCursorUpHoverHandle> pointerUpHoverHandle
    {
        get { return m_controllerUpHoverHandle; }
    }
}
