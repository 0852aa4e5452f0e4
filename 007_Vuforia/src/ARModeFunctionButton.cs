/*
 * Function buttons for the AR mode UI. The base class holds shared references, switches the icon
 * tint for highlighting, toggles raycast hits and offers overridable click and activation hooks.
 * The back button returns the secondary page to its home page. The user button animates a ring of
 * child buttons around itself: Enter opens it and Exit closes it. Each runs a coroutine, one step
 * per frame, that moves, scales and resizes from the current state, so a reversal partway through
 * continues from where the previous animation stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UniRx;

/// <summary>
/// AR模式下的功能按钮类型基类
/// </summary>
public abstract class ARModeFunctionButton : MonoBehaviour
{
    #region public variable

    public GameObject container;
    public Image button;
    public Image icon;
    public Color normal;
    public Color highlight;

    #endregion

    #region public method

    public virtual void OnClick() { }
    public virtual void Acitive(bool active) { }
    /// <summary>
    /// Turning raycastTarget off stops the button image from receiving pointer events, so clicks
    /// pass through it.
    /// </summary>
    public virtual void ClickEnabled(bool enabled)
    {
        button.raycastTarget = enabled;
    }
    /// <summary>
    /// Tints only the icon, using the two colours set in the inspector.
    /// </summary>
    public void Highlight(bool isHighlight)
    {
        icon.color = isHighlight ? highlight : normal;
    }
    #endregion

    #region internal method

    /// <summary>
    /// Empty virtual hooks, so subclasses can override them and still call base safely.
    /// </summary>
    protected virtual void Awake() { }
    protected virtual void Start() { }
    #endregion
}

public class ARModeFunctionButtonBack : ARModeFunctionButton
{
    #region Override Method

    public override void OnClick()
    {
        base.OnClick();
        Highlight(false);
        // Drops the highlight before the secondary page switches back to its home page.
        ARModeSceneManager.Instance.secondaryPage.HomePage();
    }

    public override void Acitive(bool active)
    {
        base.Acitive(active);
        // Shows or hides the whole button through its container object.
        container.SetActive(active);
    }
    #endregion
}

public class ARModeFunctionButtonUser : ARModeFunctionButton
{
    #region Public Variable

    // 按钮容器
    public Transform buttonContainer;


    #endregion

    #region Private Variable

    // 按钮们
    private List<Transform> buttons = new List<Transform>();
    /// <summary>
    /// Image of each child button, in the same order as buttons. Used to block hits on the children
    /// while they animate.
    /// </summary>
    private List<Image> raycastTarget = new List<Image>();

    // 本对象的transform
    private Transform m_transform;

    // 两个按钮之间相差的角度
    private float perButtonAngle;

    // 按钮的数量
    private int buttonCount;

    // 当前转了多少角度
    private float currentRotateAngle;

    // 当前半径
    private float currentRadius;

    // 当前缩放大小
    private float currentSize;

    // 当前碰撞体大小
    private float currentColliderScale;

    // 当前的动画帧数
    private int currentFrame;

    // 小球每帧旋转的角度
    private float stepAngle;

    // 小球每帧半径的变化值
    private float stepRaidus;

    // 小球每帧的缩放
    private float stepScale;

    // 碰撞体每帧的改变量
    private float stepColliderScale;

    /// <summary>
    /// 原始角度
    /// </summary>
    private const float ORIGINAL_ANGLE = 0.0f;
    /// <summary>
    /// 原始半径
    /// </summary>
    private const float ORIGINAL_RADIUS = 0.0f;
    /// <summary>
    /// 原始缩放
    /// </summary>
    private const float ORIGINAL_SCLAE = 0.0f;
    /// <summary>
    /// 原始碰撞体的缩放
    /// </summary>
    private const float ORIGINAL_COLLIDER_SCLAE = 1.0f;
    /// <summary>
    /// 转完所有角度需要旋转的角度
    /// </summary>
    private const float TARGET_ANGLE = 190.0f;
    /// <summary>
    /// 目标半径
    /// </summary>
    private const float TARGET_RADIUS = 2.5f;
    /// <summary>
    /// 目标缩放
    /// </summary>
    private const float TARGET_SCALE = 0.8f;
    /// <summary>
    /// 目标碰撞体的缩放
    /// </summary>
    private const float TARGET_COLLIDER_SCLAE = 80.0f;
    /// <summary>
    /// 动画所需要的帧数
    /// </summary>
    private const int ROTATE_NEED_FRAME = 16;

    // 动画播放结束disposable
    private IDisposable effectDisposable;

    /// <summary>
    /// Cached vectors used for scaling the children and growing the hit area in the animation loop.
    /// </summary>
    private Vector3 vectorOne = Vector3.one;
    private Vector3 vectorZero = Vector3.zero;
    /// <summary>
    /// Applied to both axes, so the hit area's width and height change by the same amount each
    /// frame.
    /// </summary>
    private Vector2 vectorCollider = new Vector2(1.0f, 1.0f);

    #endregion

    #region Public Method

    public void Enter()
    {
        Visible(true);
    }

    public void Exit()
    {
        Visible(false);
    }

    public void LocalFile()
    {
        ARModeSceneManager.Instance.secondaryPage.LocalFile();
    }

    public void Favorite()
    {
        ARModeSceneManager.Instance.secondaryPage.Favorite();
    }

    public void History()
    {
        ARModeSceneManager.Instance.secondaryPage.History();
    }
    #endregion

    #region Unity Method

    protected override void Awake()
    {
        base.Awake();
        m_transform = transform;
        // The ring buttons are the Transforms of buttonContainer's children. Their number is fixed
        // here at Awake.
        buttons.AddRange(Helper.GetAllChildComponent<Transform>(buttonContainer, false));
        buttons.ForEach(__ => raycastTarget.Add(__.GetComponent<Image>()));
        buttonCount = buttons.Count;
        // The buttons are spread evenly around the full circle, for example 4 children are 90
        // degrees apart.
        perButtonAngle = 360.0f / buttonCount;
        // Each full change is split into 16 frame steps: 190/16 = 11.875 degrees, 2.5/16 = 0.15625
        // radius, 0.8/16 = 0.05 scale and 79/16 = 4.9375 size units of the hit area.
        stepAngle = Mathf.Abs(TARGET_ANGLE - ORIGINAL_ANGLE) / ROTATE_NEED_FRAME;
        stepRaidus = Mathf.Abs(TARGET_RADIUS - ORIGINAL_RADIUS) / ROTATE_NEED_FRAME;
        stepScale = Mathf.Abs(TARGET_SCALE - ORIGINAL_SCLAE) / ROTATE_NEED_FRAME;
        stepColliderScale = Mathf.Abs(TARGET_COLLIDER_SCLAE - ORIGINAL_COLLIDER_SCLAE) / ROTATE_NEED_FRAME;
    }
    #endregion

    #region Private Method

    /// <summary>
    /// 使小球可见。
    /// </summary>
    /// <param name="visible"></param>
    private void Visible(bool visible)
    {
        // The icon stays highlighted while the ring is open or opening.
        Highlight(visible);
        // Opening counts currentFrame up to 16 with +1 each frame. Closing counts it down to 0
        // with -1.
        int targetFrame = 0;
        int opration = 0;
        if (visible)
        {
            targetFrame = ROTATE_NEED_FRAME;
            opration = 1;
        }
        else
        {
            targetFrame = 0;
            opration = -1;
        }
        // 当上一次的动画没有结束立即打断
        if (effectDisposable != null)
        {
            effectDisposable.Dispose();
        }

        // The lambda captures this call's target and direction. The current* fields carry the
        // progress so far, so a new animation resumes from the state the stopped one left.
        effectDisposable = Observable.FromMicroCoroutine(() => { return IEffect(targetFrame, opration); }).Subscribe();
    }

    /// <summary>
    /// 动画效果
    /// </summary>
    /// <param name="targetFrame"></param>
    /// <param name="operation"></param>
    /// <returns></returns>
    private IEnumerator IEffect(int targetFrame, int operation)
    {
        // 在没有执行完动画时，禁用射线检测(解决某些情况下外部按钮的闪烁问题)
        raycastTarget.ForEach(__ => __.raycastTarget = false);

        // currentFrame moves by one each frame, so it reaches the target exactly. If it is already
        // there, as on Exit while closed, no step runs and only the final branch executes.
        while (currentFrame != targetFrame)
        {
            for (int i = 0; i < buttonCount; i++)
            {
                // 设置按钮们的相对于本对象的坐标
                buttons[i].position = Helper.GetCircleFun(m_transform.position, m_transform.up, currentRadius + operation * stepRaidus, currentRotateAngle + operation * stepAngle + i * perButtonAngle, ORIGINAL_ANGLE, m_transform.forward);

                // 设置按钮的缩放
                buttons[i].localScale = vectorOne * (currentSize + operation * stepScale);
            }

            // 半径加上每帧的步数（收入向内聚合，放出向外发散）
            currentRadius += operation * stepRaidus;

            // 轮盘每帧转的角度
            currentRotateAngle += operation * stepAngle;

            // 当前的缩放
            currentSize += operation * stepScale;

            // 碰撞体当前的缩放
            button.rectTransform.sizeDelta += operation * vectorCollider * stepColliderScale;

            currentFrame += operation;
            yield return null;
        }

        // After closing, the children are hidden and their hit-testing stays off until the next
        // opening completes.
        if (operation < 0)
        {
            // 隐藏所有的小球
            buttons.ForEach(__ => __.localScale = vectorZero);
        }
        else
        {
            // 解锁
            raycastTarget.ForEach(__ => __.raycastTarget = true);
        }

        //结束Disposable
        effectDisposable.Dispose();
    }
    #endregion
}
