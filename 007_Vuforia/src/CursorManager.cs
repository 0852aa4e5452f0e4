/*
 * Holds the cursor's reactive state (enabled, tracking, press state) for other code to observe,
 * and forwards cursor registration and activation to the assigned BaseCursor. Awake registers the
 * default visual from the three inspector objects and, once PlayerManager reports main assets
 * loaded, shows it if no cursor is active yet.
 */
using UnityEngine;
using UniRx;
using HRKit;
/// <summary>
/// 游标管理
/// 状态切换
/// </summary>
public class CursorManager : MonoBehaviour {

    /// <summary>
    /// 当前加载好的游标
    /// </summary>

    public BaseCursor cursor;

    public GameObject defaultCursorNormal;
    public GameObject defaultCursorDown;
    public GameObject defaultCursorClickParticle;

    public Transform controller;


    public BoolReactiveProperty cursorEnabled { get; private set; }

    public BoolReactiveProperty isTracking { get; private set; }

    public Vector2 screenPosition
    {
        get { return cursor.cursorScreenPosition; }
    }

    public Vector3 rawWorldPosition
    {
        get { return cursor.cursorRawWorldPosition; }
    }

    public Vector3 worldPosition
    {
        get
        {
            return cursor.cursorWorldPosition;
        }
    }

    public ReactiveProperty<CursorState> cursorState { get; private set; }
    
    private void Awake()
    {
        cursorEnabled = new BoolReactiveProperty(false);
        isTracking = new BoolReactiveProperty(false);
        cursorState = new ReactiveProperty<CursorState>(CursorState.Normal);
        // This runs in Awake, so the cursor field must already be assigned; the default is
        // registered before any other cursor can be added here.
        AddCursor(BaseCursor.DEFAULT_CURSOR_NAME, defaultCursorNormal, defaultCursorDown, defaultCursorClickParticle);
        // Only fills a gap: if another cursor was activated before assets finished loading, it
        // stays active.
        PlayerManager.Instance.loadMainAssetComplete += () => {
            if (string.IsNullOrEmpty(cursor.activeCursor))
            {
                ActiveCursor(BaseCursor.DEFAULT_CURSOR_NAME);
            }
        };
    }

    #region Public
    /// <summary>
    /// 设置鼠标可操作
    /// </summary>
    /// <param name="enabled"></param>
    public void SetCursorEnabled(bool enabled)
    {
        cursorEnabled.Value = enabled;
    }

    public void SetTracking(bool isTracking)
    {
        this.isTracking.Value = isTracking;
    }
    /// <summary>
    /// 设置游标状态
    /// </summary>
    /// <param name="cursorState"></param>
    public void SetCursorState(CursorState cursorState)
    {
        
        // BaseCursor.SetCursorState calls this after dropping repeated states, so each assignment
        // here is a real change.
        this.cursorState.Value = cursorState;
    }
    /// <summary>
    /// 清除临时游标
    /// </summary>
    public void Escape()
    {
        // Destroys every registered visual except the default and leaves no cursor active.
        cursor.RemoveOtherCursor();
    }

    /// <summary>
    /// 激活默认游标
    /// </summary>
    public void ActiveDefaultCursor()
    {
        cursor.ActiveCursor(BaseCursor.DEFAULT_CURSOR_NAME);
    }

    public bool AddCursor(string cursorName, GameObject normalCursor, GameObject downCursor, GameObject cursorClickParticle)
    {
        return cursor.AddCursor(new BaseCursor.ExtensionCursor(cursorName, normalCursor, downCursor, cursorClickParticle));
    }

    public void ActiveCursor(string cursorName)
    {
        cursor.ActiveCursor(cursorName);
    }

    public bool ContainCursor(string cursorName)
    {
        return cursor.ContainCursor(cursorName);
    }
    #endregion
}
