/*
 * Drives page flipping for AR mode with one of two controls: a pair of buttons, or a virtual
 * scrollbar knob that is the progressbar's dot. Start subscribes to the config's ARUsable flag,
 * and Virtual uses it to pick the mode and show the matching container. In knob mode,
 * OnFocusFlipButton starts a repeating check that raises flipNext or flipPre when the progress
 * passes a threshold. OnReleaseFlipButton stops that check and eases the knob back to its centre.
 * FlipPageButtonInteractable records whether each direction is allowed, and VirtualFlipChange
 * tints the knob toward the colour of the side it is dragged to.
 */
using AOT;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ARModePageManager
/// </summary>
public class ARModePageManager : MonoBehaviour
{
    /// <summary>
    /// Chosen by Virtual: Button when ARUsable is false, VirtualScrollbar when it is true.
    /// </summary>
    private enum FlipButtonType
    {
        Button,
        VirtualScrollbar,
    }

    public enum FlipType
    {
        PrePage,
        NextPage,
    }

    /// <summary>
    /// 当前页码落点，当该值发生变化时，会引发回调
    /// </summary>
    public Progressbar3D progressbar;
    /// <summary>
    /// 页码安装节点
    /// </summary>
    public GameObject container;

    public GameObject flipContainer;

    public GameObject virtualContainer;

    public Image flipPreButtonIMG;

    public Image flipNextButtonIMG;

    public HighlightImage flipNextHightlight;

    public HighlightImage flipPreHightlight;

    private Transform virtualFlipButton;

    private Image virtualFlipButtonIMG;

    /// <summary>
    /// Knob tint for a flip direction that is allowed, in virtual mode.
    /// </summary>
    private Color interactableColor = new Color(114 / 255f, 143 / 255f, 210 / 255f, 1);

    /// <summary>
    /// Tint for a direction that is not allowed, used for the button highlights and the knob.
    /// </summary>
    private Color uninteractableColor = new Color(133 / 255f, 133 / 255f, 133 / 255f, 1);

    private Color white = Color.white;

    private Outline virtualFlipButtonOutLine;

    /// <summary>
    /// Subscription to the running knob-return coroutine; it is disposed before a new focus or
    /// release, so at most one return animation is live.
    /// </summary>
    private IDisposable flipButtonRelease;

    /// <summary>
    /// Raised by PrePage and NextPage; ARModeSecondaryPage attaches its page-loading handlers to
    /// these events.
    /// </summary>
    public event Action flipPre;

    public event Action flipNext;

    private IDisposable virtualDisposable;

    /// <summary>
    /// Delay in seconds before the first progress check after focus; later checks repeat every 2
    /// seconds.
    /// </summary>
    private const float DELAY_FLIP_TIME = 0.8f;

    /// <summary>
    /// Progress below 0.25 triggers a flip to the previous page.
    /// </summary>
    private const float FLIP_PRE_PERCENT = 0.25f;

    /// <summary>
    /// Progress above 0.75 triggers a flip to the next page.
    /// </summary>
    private const float FLIP_Next_PERCENT = 0.75f;

    /// <summary>
    /// Gate for CheckProgressValue in both modes, set by FlipPageButtonInteractable.
    /// </summary>
    private bool flipNextEnabled;

    private bool flipPreEnabled;

    public bool visible { get; private set; }

    /// <summary>
    /// Target colours for the knob tint on each side, set only in virtual mode by
    /// FlipPageButtonInteractable.
    /// </summary>
    private Color virtualFlipPreColor;

    private Color virtualFlipNextColor;

    private FlipButtonType flipButtonType;

    /// <summary>
    /// Also called from Awake, so the knob starts by easing to centre; the progress check is
    /// cancelled before the return animation begins.
    /// </summary>
    public void OnReleaseFlipButton()
    {
        virtualFlipButtonOutLine.enabled = false;
        CancelInvoke("CheckProgressValue");
        if (flipButtonRelease != null)
        {
            flipButtonRelease.Dispose();
        }
        flipButtonRelease = Observable.FromMicroCoroutine(IReleaseFlipButton).Subscribe();
    }

    /// <summary>
    /// Stops any return animation so the knob follows the user, then starts the delayed repeating
    /// threshold check.
    /// </summary>
    public void OnFocusFlipButton()
    {
        virtualFlipButtonOutLine.enabled = true;
        if (flipButtonRelease != null)
        {
            flipButtonRelease.Dispose();
        }
        StartMonitor();
    }

    /// <summary>
    /// 设定当前页面是否可见
    /// </summary>
    /// <param name="visible"></param>
    public void Visible(bool visible)
    {
        this.visible = visible;
        // Resetting progress to 0.5, the centre, keeps the knob between both thresholds so no flip
        // fires when the page is shown.
        progressbar.value.Value = .5f;
        container.SetActive(visible);
    }
    /// <summary>
    /// 设定翻页是否可用
    /// </summary>
    /// <param name="enabled"></param>
    public void ClickEnabled(bool enabled)
    {
        virtualFlipButtonIMG.raycastTarget = enabled;
        flipPreButtonIMG.raycastTarget = enabled;
        flipNextButtonIMG.raycastTarget = enabled;
    }

    public void NextPage()
    {
        if (flipNext != null)
            flipNext();
    }

    public void PrePage()
    {
        if (flipPre != null)
            flipPre();
    }

    /// <summary>
    /// Both modes store the enabled flag. Button mode also updates the highlight and the hit
    /// target. Virtual mode only swaps the tint colour that VirtualFlipChange uses.
    /// </summary>
    public void FlipPageButtonInteractable(FlipType flipType, bool interactable)
    {
        switch (flipType)
        {
            case FlipType.PrePage:
                flipPreEnabled = interactable;
                switch (flipButtonType)
                {
                    case FlipButtonType.Button:
                        FlipPageButtonInteractable(flipPreHightlight, interactable);
                        flipPreButtonIMG.raycastTarget = interactable;
                        break;
                    case FlipButtonType.VirtualScrollbar:
                        virtualFlipPreColor = interactable ? interactableColor : uninteractableColor;
                        break;
                }
                break;
            case FlipType.NextPage:
                flipNextEnabled = interactable;
                switch (flipButtonType)
                {
                    case FlipButtonType.Button:
                        FlipPageButtonInteractable(flipNextHightlight, interactable);
                        flipNextButtonIMG.raycastTarget = interactable;
                        break;
                    case FlipButtonType.VirtualScrollbar:
                        virtualFlipNextColor = interactable ? interactableColor : uninteractableColor;
                        break;
                }
                break;
            default:
                break;
        }
    }

    private void FlipPageButtonInteractable(HighlightImage taget, bool interactable)
    {
        taget.interactable = interactable;
        taget.highlightTarget.color = interactable ? white : uninteractableColor;
    }

    private float percentTemp;
    public void VirtualFlipChange(float percent)
    {
        // Normalised distance from the centre: a percent of 0.9 gives 0.4/0.5 = 0.8, so the knob
        // is 80% toward the next-page colour; 0.5 gives 0, which is pure white.
        percentTemp = Abs(percent - .5f) / .5f;
        if (percent > .5f)
        {
            virtualFlipButtonIMG.color = Color.Lerp(white, virtualFlipNextColor, percentTemp);
        }
        else
        {
            virtualFlipButtonIMG.color = Color.Lerp(white, virtualFlipPreColor, percentTemp);
        }
    }

    private void Awake()
    {
        // The knob is the progressbar's dot; its "ICON" child supplies the image and outline that
        // are tinted and toggled.
        virtualFlipButton = progressbar.dot;
        virtualFlipButtonIMG = virtualFlipButton.Find("ICON").GetComponent<Image>();
        virtualFlipButtonOutLine = virtualFlipButtonIMG.GetComponent<Outline>();
        OnReleaseFlipButton();
    }

    void Start()
    {
        virtualDisposable = PlayerManager.Instance.configManager.ARUsable.Subscribe(Virtual);
    }

    private void StartMonitor()
    {
        InvokeRepeating("CheckProgressValue", DELAY_FLIP_TIME, 2);
    }

    private IEnumerator IReleaseFlipButton()
    {
        // Only x is tested, but the whole local position is eased toward zero, closing
        // 10×deltaTime of the gap each frame until x is approximately 0.
        while (!Mathf.Approximately(virtualFlipButton.localPosition.x, 0))
        {
            virtualFlipButton.localPosition = Vector3.Lerp(virtualFlipButton.localPosition, Vector3.zero, Time.deltaTime * 10);
            yield return null;
        }
        // The coroutine disposes its own subscription once the knob is centred.
        flipButtonRelease.Dispose();
    }

    void OnDestroy()
    {
        CancelInvoke("CheckProgressValue");
        if (flipButtonRelease != null)
        {
            flipButtonRelease.Dispose();
        }
        virtualDisposable.Dispose();
    }

    private void CheckProgressValue()
    {
        // Next is tested first. For example, progress 0.8 with next enabled calls NextPage;
        // progress 0.1 with previous disabled does nothing.
        if (progressbar.progress > FLIP_Next_PERCENT && flipNextEnabled)
        {
            NextPage();
        }
        else if (progressbar.progress < FLIP_PRE_PERCENT && flipPreEnabled)
        {
            PrePage();
        }
    }

    private void Virtual(bool isVirtual)
    {
        flipButtonType = isVirtual ? FlipButtonType.VirtualScrollbar : FlipButtonType.Button;
        flipContainer.SetActive(!isVirtual);
        virtualContainer.SetActive(isVirtual);
    }
    /// <summary>
    /// Absolute value, used by VirtualFlipChange to get the distance from the centre.
    /// </summary>
    private float Abs(float value)
    {
        return value > 0 ? value : -value;
    }
}
