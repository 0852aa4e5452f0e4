/*
 * Each frame, when the entrance scene is on and the player has a current controller, this module
 * turns that controller's ray into pointer events for the event system. It sends enter and exit,
 * selection, down, up, click and a per-frame hover event to the first hit. Press and Release keep
 * the pressed flag and pointerData's press fields in step, so a click fires only when the release
 * lands on the click handler that was pressed. The cursor goes to the hit, or to the fixed
 * distance along the ray, and its state and positions are published through PlayerInvoke.
 */
using HRKit.Player.Internal;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 视线输入模块: casts the current controller's ray through the event system each frame, sends the pointer events, drives the cursor and hands the cursor to HRKit.
/// </summary>
public class HRInputModule : BaseInputModule
{
    /// <summary>
    /// How far along the ray the cursor sits when the ray hits nothing.
    /// </summary>
    public float cursorDistance = 10f;

    /// <summary>
    /// Created on the first Process and reused every frame, so last frame's position is still there
    /// when the delta is computed.
    /// </summary>
    private PointerEventData pointerData;
    /// <summary>
    /// The controller seen on the last frame; a change of controller calls
    /// cursor.OnInputModuleEnabled once.
    /// </summary>
    private PlayerController controller;
    /// <summary>
    /// True from a Press to the next Release; Release returns at once when it is false, so it can
    /// be called every frame without harm.
    /// </summary>
    private bool pressed;

    public override void Process()
    {
        var player = PlayerManager.Instance;
        // current is null both when the entrance scene value is false and when no controller
        // exists; the cursor-enabled flag is sent before the early return, so it goes out every
        // frame.
        var current = player.entranceScene.Value ? player.GetCurrentController() : null;
        PlayerInvoke.Invoke("HR_Cursor_Enalbed", current != null);
        if (pointerData == null)
        {
            pointerData = new PointerEventData(eventSystem);
        }
        if (current == null)
        {
            controller = null;
            // Release(null) sends pointer-up to the pressed object but never a click, because a
            // null target has no click handler.
            Release(null);
            HandlePointerExitAndEnter(pointerData, null);
            eventSystem.SetSelectedGameObject(null);
            return;
        }
        var cursor = player.cursorManager.cursor;
        if (current != controller)
        {
            controller = current;
            cursor.OnInputModuleEnabled();
        }

        // The ray decides the hits (the HR raycasters cast it themselves); the screen point is where it meets the view.
        var ray = player.GetRay();
        pointerData.Reset();
        // The screen point comes from the fixed cursor distance, not from the hit, so it is known
        // even when nothing is hit.
        var position = (Vector2)Camera.main.WorldToScreenPoint(ray.GetPoint(cursorDistance));
        pointerData.delta = position - pointerData.position;
        pointerData.position = position;
        eventSystem.RaycastAll(pointerData, m_RaycastResultCache);
        var raycast = FindFirstRaycast(m_RaycastResultCache);
        // The cache belongs to BaseInputModule and is reused, so it is cleared as soon as the
        // first hit is taken.
        m_RaycastResultCache.Clear();
        pointerData.pointerCurrentRaycast = raycast;
        var target = raycast.gameObject;

        HandlePointerExitAndEnter(pointerData, target);
        // Selection follows the gaze: the hit object is selected each frame, and nothing is
        // selected when the ray hits nothing.
        eventSystem.SetSelectedGameObject(target, pointerData);

        // Held means the left mouse button is down, or the first touch is in any phase but Ended
        // or Canceled.
        bool down = Input.GetKey(KeyCode.Mouse0)
            || (Input.touchCount > 0 && Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled);
        // Only changes of state call Press or Release, so a hold gives one down and one up.
        if (down && !pressed)
        {
            Press(target, raycast);
        }
        else if (!down && pressed)
        {
            Release(target);
        }
        if (pressed)
        {
            ExecuteEvents.ExecuteHierarchy(target, pointerData, HRExecuteEventsExtension.pointerDownHoverHandle);
        }
        else
        {
            ExecuteEvents.ExecuteHierarchy(target, pointerData, HRExecuteEventsExtension.pointerUpHoverHandle);
        }


        // With nothing hit the cursor floats on the ray; with the default of 10 it sits 10 units
        // ahead.
        var worldPosition = target != null ? raycast.worldPosition : ray.GetPoint(cursorDistance);
        cursor.SetCursorPosition(worldPosition);
        if (!string.IsNullOrEmpty(cursor.activeCursor))
        {
            cursor.SetCursorState(pressed ? CursorState.Down : CursorState.Normal);
        }
        PlayerInvoke.Invoke("HR_Cursor_Click", pressed);
        PlayerInvoke.Invoke("HR_Cursor_World_Position", worldPosition);
        PlayerInvoke.Invoke("HR_Cursor_Screen_Position", position);
        PlayerInvoke.Invoke("HR_Event_Data", pointerData);
    }

    /// <summary>
    /// pointerPress is the object in the hierarchy that handled pointer-down, or else the nearest
    /// click handler, so an object with only IPointerClickHandler can still be clicked; clickCount
    /// is always 1.
    /// </summary>
    private void Press(GameObject target, RaycastResult raycast)
    {
        pressed = true;
        pointerData.eligibleForClick = true;
        pointerData.pressPosition = pointerData.position;
        pointerData.pointerPressRaycast = raycast;
        pointerData.clickTime = Time.unscaledTime;
        pointerData.clickCount = 1;
        pointerData.rawPointerPress = target;
        pointerData.pointerPress = ExecuteEvents.ExecuteHierarchy(target, pointerData, ExecuteEvents.pointerDownHandler)
            ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
    }

    // Up on the pressed object, and a click when the ray is still on it.
    private void Release(GameObject target)
    {
        if (!pressed)
        {
            return;
        }
        pressed = false;
        // Pointer-up goes to the pressed object even after the gaze has left it.
        ExecuteEvents.Execute(pointerData.pointerPress, pointerData, ExecuteEvents.pointerUpHandler);
        var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
        // Pressing a button and releasing on its child text still clicks, because GetEventHandler
        // walks up to the button; releasing on another button does not.
        if (pointerData.pointerPress != null && pointerData.pointerPress == click && pointerData.eligibleForClick)
        {
            ExecuteEvents.Execute(click, pointerData, ExecuteEvents.pointerClickHandler);
        }
        pointerData.eligibleForClick = false;
        pointerData.pointerPress = null;
        pointerData.rawPointerPress = null;
    }
}
