/*
 * Drives a single 3D cursor object from a tracked controller and manages a named set of swappable
 * cursor visuals. Registered visuals live in cursorList as CursorRun entries, each reparented
 * under the three containers. At most one is active, named by m_activeCursor, and state changes
 * from SetCursorState reach only that one. OnInputModuleEnabled must run before the position
 * properties or SetCursorPosition are used, since it fills m_camera and the look-at center.
 * Positions come from the CursorTrackable's controller transform, projected to screen and back
 * onto a plane whose depth is fixed on first use.
 */
using System.Collections.Generic;
using HRKit;
using UnityEngine;

public abstract class BaseCursor : MonoBehaviour
{
    /// <summary>
    /// 指示器
    /// </summary>
    public GameObject cursor;
    /// <summary>
    /// 可追踪状态
    /// </summary>
    public CursorTrackable cursorTrackable;

    public Transform cursorNormalContainer;
    public Transform cursorDownContainer;
    public Transform cursorParticleContainer;

    public const string DEFAULT_CURSOR_NAME = "HR Default Cursor";

    private Transform cursorTransform;
    private Camera m_camera;
    /// <summary>
    /// 游标状态
    /// </summary>
    private CursorState m_cursorState;


    /// <summary>
    /// Read live from cursorTrackable on every access; nothing is cached here.
    /// </summary>
    public bool isTracking
    {
        get
        {
            return cursorTrackable.isTracking;
        }
    }

    /// <summary>
    /// 获取ScreenPoint
    /// </summary>
    public Vector2 cursorScreenPosition
    {
        get
        {
            return m_camera.WorldToScreenPoint(cursorRawWorldPosition);
        }
    }
    /// <summary>
    /// 获取世界坐标 重新追踪时候会改变
    /// </summary>
    public Vector3 cursorWorldPosition
    {
        get
        {
            // Takes the controller's screen point and lifts it back to world space at the depth
            // from GetCursorZ, so the result always lies at one fixed depth from the camera.
            // Example: if the cursor object was 2 units deep when first measured, any controller
            // position along the same view ray gives the same point 2 units deep.
            return m_camera.ScreenToWorldPoint(((Vector3)cursorScreenPosition).ResetVector3Z(GetCursorZ()));
        }
    }
    /// <summary>
    /// 原始的世界坐标
    /// </summary>
    public Vector3 cursorRawWorldPosition
    {
        get
        {
            return cursorTrackable.controller.position;
        }
    }

    private Vector3 center;

    /// <summary>
    /// -1 marks the depth as not yet measured; GetCursorZ fills it once and never refreshes it.
    /// </summary>
    private float cursorZ = -1;


    private Dictionary<string, CursorRun> cursorList = new Dictionary<string, CursorRun>();

    private string m_activeCursor;
    public string activeCursor
    {
        get
        {
            return m_activeCursor;
        }
    }


    /// <summary>
    /// 启用输入模块 初始化制作一些工作
    /// </summary>
    public virtual void OnInputModuleEnabled()
    {
        m_camera = Camera.main;
        // The center is captured only here, so FacingCenter keeps aiming at this point until this
        // method runs again.
        center =PlayerManager.Instance.Position();
    }


    /// <summary>
    /// 设置坐标
    /// </summary>
    /// <param name="position"></param>
    public virtual void SetCursorPosition(Vector3 position)
    {
        cursorTransform.position = position;
        // Orientation is set after moving so the cursor faces the center stored by
        // OnInputModuleEnabled from its new spot.
        FacingCenter();
    }


    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="newState"></param>
    public void SetCursorState(CursorState newState)
    {
        // Repeated states are dropped before anything is forwarded, so the manager and the active
        // visual see only real changes.
        if (newState == m_cursorState)
        {
            return;
        }
        // The manager's reactive copy is updated first, then the active CursorRun switches its
        // objects.
        PlayerManager.Instance.cursorManager.SetCursorState(newState);
        m_cursorState = newState;
        CursorStateChange(newState);
    }

    public bool AddCursor(ExtensionCursor addCursor)
    {
        // A duplicate name keeps the existing entry, logs an error and returns false; the new
        // objects are then neither reparented nor stored.
        bool containCursor = cursorList.ContainsKey(addCursor.cursorName);
        if (containCursor)
        {
            Debug.LogErrorFormat("当前鼠标{0}已存在", addCursor.cursorName);
        }
        else
        {
            CursorRun cursor = new CursorRun(addCursor.cursorName, addCursor.cursorNormal, addCursor.cursorDown, addCursor.cursorClickParticle);
            cursor.SetParent(cursorNormalContainer, cursorDownContainer, cursorParticleContainer);
            cursorList.Add(addCursor.cursorName, cursor);
        }
        return !containCursor;
    }

    public void ActiveCursor(string cursorName)
    {
        if (cursorList.ContainsKey(cursorName))
        {
            // The previous visual is hidden only when one is set, since an empty name means
            // nothing is shown. Example: with A active, calling with B hides A and shows B; an
            // unknown name only logs and leaves A active.
            if (!string.IsNullOrEmpty(m_activeCursor))
            {
                CurrentRunCursor().Visible(false);
            }
            m_activeCursor = cursorName;
            CurrentRunCursor().Visible(true);
        }
        else
        {
            Debug.LogFormat("激活鼠标{0}不存在", cursorName);
        }
    }

    public bool ContainCursor(string cursorName)
    {
        return cursorList.ContainsKey(cursorName);
    }

    public void RemoveOtherCursor()
    {
        // Names are collected first and removed after the loop because a Dictionary cannot be
        // changed while its Values are enumerated. Example: with default, A and B registered, A's
        // and B's objects are destroyed and their entries dropped, leaving only the default, which
        // is then hidden with no active cursor.
        List<string> removeCursor = new List<string>();
        foreach (var cursor in cursorList.Values)
        {
            if (cursor.cursorName != DEFAULT_CURSOR_NAME)
            {
                if (cursor.cursorNormal)
                {
                    Destroy(cursor.cursorNormal);
                }
                if (cursor.cursorDown)
                {
                    Destroy(cursor.cursorDown);
                }
                if (cursor.cursorClickParticle)
                {
                    Destroy(cursor.cursorClickParticle);
                }
                removeCursor.Add(cursor.cursorName);
            }
        }
        removeCursor.ForEach((__) => {
            cursorList.Remove(__);
        });
        GetCursorRun(DEFAULT_CURSOR_NAME).Visible(false);
        m_activeCursor = string.Empty;
    }

    protected virtual void Awake()
    {
        cursorTransform = cursor.transform;
    }

    protected virtual void Start()
    {
        // When settingManager raises closeEvent, the cursor is reset to none active with the
        // default hidden.
        PlayerManager.Instance.settingManager.closeEvent += () => {
            m_activeCursor = string.Empty;
            GetCursorRun(DEFAULT_CURSOR_NAME).Visible(false);
        };
    }



    protected virtual void CursorStateChange(CursorState newState)
    {
        CurrentRunCursor().CursorStateChange(newState);
    }

    protected CursorRun CurrentRunCursor()
    {
        return GetCursorRun(m_activeCursor);
    }
    
    protected CursorRun GetCursorRun(string cursorName)
    {
        if (cursorList.ContainsKey(cursorName))
        {
            return cursorList[cursorName];
        }
        return null;
    }

    private void FacingCenter()
    {
        cursorTransform.LookAt(center);
    }

    /// <summary>
    /// The first call measures the cursor object's depth in camera space and caches it, so later
    /// moves of the cursor object do not change the plane used by cursorWorldPosition.
    /// </summary>
    private float GetCursorZ()
    {
        if (cursorZ == -1)
        {
            cursorZ = m_camera.WorldToScreenPoint(cursorTransform.position).z;
        }
        return cursorZ;
    }


    /// <summary>
    /// Describes one cursor visual: a name plus normal, pressed and click-particle objects, each of
    /// which may be null and is checked before use.
    /// </summary>
    [SerializeField]
    public class ExtensionCursor
    {
        public string cursorName;
        public GameObject cursorNormal;
        public GameObject cursorDown;
        public GameObject cursorClickParticle;
        public ExtensionCursor()
        {

        }

        public ExtensionCursor(string cursorName, GameObject cursorNormal, GameObject cursorDown, GameObject cursorClickParticle)
        {
            this.cursorName = cursorName;
            this.cursorNormal = cursorNormal;
            this.cursorDown = cursorDown;
            this.cursorClickParticle = cursorClickParticle;
        }
    }


    [SerializeField]
    protected class CursorRun : ExtensionCursor
    {
        private ParticleSystem clickParticle;
        public CursorRun()
        {

        }
        /// <summary>
        /// A click-particle object without a ParticleSystem only logs here; it is still parented
        /// and shown or hidden but never plays.
        /// </summary>
        public CursorRun(string cursorName, GameObject cursorNormal, GameObject cursorDown, GameObject cursorClickParticle) : base(cursorName, cursorNormal, cursorDown, cursorClickParticle)
        {
            if (cursorClickParticle)
            {
                clickParticle = cursorClickParticle.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
                if (clickParticle == null)
                {
                    Debug.LogFormat("{0}点击粒子未存在ParticleSystem", cursorName);
                }
            }
            // New visuals start hidden until ActiveCursor shows them.
            Visible(false);
        }

        /// <summary>
        /// Normal, Up and Click show the normal object; Down shows the pressed object instead and
        /// starts the click particle. Example: Down then Up swaps the pressed object back to normal
        /// while the particle runs its own course.
        /// </summary>
        public void CursorStateChange(CursorState cursorState)
        {
            if (cursorNormal)
            {
                cursorNormal.SetActive(cursorState == CursorState.Normal || cursorState == CursorState.Up || cursorState == CursorState.Click);
            }
            if (cursorDown)
            {
                cursorDown.SetActive(cursorState == CursorState.Down);
            }
            if (clickParticle && cursorState == CursorState.Down)
            {
                clickParticle.Play();
            }
        }

        public void Visible(bool visible)
        {
            if (cursorNormal)
            {
                cursorNormal.SetActive(visible);
            }

            // The pressed object is only ever hidden here; showing it is left to CursorStateChange
            // with Down, so Visible(true) brings back the normal look only.
            if (cursorDown&&!visible)
            {
                cursorDown.SetActive(visible);
            }

            if (cursorClickParticle)
            {
                cursorClickParticle.SetActive(visible);
            }
        }

        /// <summary>
        /// Each object is snapped to its container's origin; the normal and pressed ones also take
        /// the container's rotation, the particle keeps its own.
        /// </summary>
        public void SetParent(Transform normalParent, Transform downParent, Transform particleParent)
        {
            if (cursorNormal)
            {
                cursorNormal.transform.SetParent(normalParent);
                cursorNormal.transform.localPosition = Vector3.zero;
                cursorNormal.transform.localRotation = Quaternion.identity;
            }
            if (cursorDown)
            {
                cursorDown.transform.SetParent(downParent);
                cursorDown.transform.localPosition = Vector3.zero;
                cursorDown.transform.localRotation = Quaternion.identity;
            }
            if (cursorClickParticle)
            {
                cursorClickParticle.transform.SetParent(particleParent);
                cursorClickParticle.transform.localPosition = Vector3.zero;
            }
        }
    }
}
