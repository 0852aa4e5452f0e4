/*
 * Adds Inspector-wired UnityEvents to the fill button. Pointer down and click raise onDown and
 * onClick, and the base class's fill-completion callbacks also raise onFillComplete, or
 * onRepeatFillComplete with the repeat count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 带有长按激活、单击激活两个功能的按钮控件
/// </summary>
public class SupperButton : SupperButtonBase, IPointerClickHandler, IPointerDownHandler
{
    [System.Serializable]
    public class RepeatEvent : UnityEvent<int>
    { }

    public UnityEvent onDown = new UnityEvent();
    public UnityEvent onClick = new UnityEvent();
    public UnityEvent onFillComplete = new UnityEvent();
    public RepeatEvent onRepeatFillComplete = new RepeatEvent();

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick.Invoke();
        }
    }

    /// <summary>
    /// Only raises onDown; it does not call Execute itself.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown.Invoke();
        }
    }

    protected override void FillComplete()
    {
        // The base runs first, firing onComplete and resetting the timer and count, so
        // onFillComplete listeners see the reset state.
        base.FillComplete();
        if (onFillComplete != null)
        {
            onFillComplete.Invoke();
        }
    }

    protected override void RepeatFillComplete(int times)
    {
        base.RepeatFillComplete(times);

        if (onRepeatFillComplete != null)
        {
            onRepeatFillComplete.Invoke(times);
        }
    }
}
