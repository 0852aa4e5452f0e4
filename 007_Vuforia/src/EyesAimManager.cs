/*
 * Runs a gaze reticle for Multiple screen mode: while a scene is entered, each LateUpdate turns
 * the container to the player's facing rotation and, with a Float controller, treats the
 * EventSystem's selected object as the gazed target. A target carrying an enabled SupperButtonBase
 * with fill allowed is bound: the point is swapped for a filling circle driven by the button's
 * progress, and the button is started. The binding is released when the selection or controller
 * type changes, restoring the point. SetEyesAimData replaces the reticle's look, and ResetDefault
 * restores the values captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using HRKit;
using HRKit.Player.Internal;
using UnityEngine.EventSystems;
using UniRx;
public class EyesAimManager : MonoBehaviour {
    /// <summary>
    /// 附着容器
    /// </summary>
    public Transform container;
    public GameObject reticleCircle;
    public GameObject reticlePoint;

    private SupperButtonBase supperButton;
    private Image circle;
    private bool isActive;
    private string selectName;
    private System.IDisposable fillCompleteDisposable;
    private EyesAimData originalEyesAimData;
    private Image reticlePointIMG;

    public UniRx.ReactiveProperty<GameObject> currentSelectGameObject { get; private set; }

    public void SetActive(bool active)
    {
        // Entering or leaving resets the reticle to its point (shown only if active) with an
        // empty, hidden circle, and tells any bound button to dispose.
        isActive = active;
        PointVisible(active);
        CircelVisible(false);
        if (supperButton != null)
        {
            supperButton.Disposable();
        }
    }

    public Vector3 Direction()
    {
        return container.forward;
    }

    public void SetEyesAimData(EyesAimData eyesAimData)
    {
        reticlePointIMG.color = eyesAimData.color;
        // A null texture keeps the current sprite, while color and size are still applied.
        if (eyesAimData.texture != null)
        {
            reticlePointIMG.sprite = eyesAimData.texture.CreateSprite();
        }
        reticlePointIMG.rectTransform.sizeDelta = eyesAimData.size;
    }

    public void ResetDefault()
    {
        reticlePointIMG.color = originalEyesAimData.color;
        reticlePointIMG.sprite = originalEyesAimData.texture.CreateSprite();
        reticlePointIMG.rectTransform.sizeDelta = originalEyesAimData.size;
    }

    private void Awake()
    {
        circle = reticleCircle.transform.GetChild(0).GetComponent<Image>();
        currentSelectGameObject = new ReactiveProperty<GameObject>();

        reticlePointIMG = reticlePoint.GetComponent<Image>();
        // The starting look is captured here for ResetDefault, so Awake must run before any
        // SetEyesAimData call.
        originalEyesAimData = new EyesAimData(reticlePointIMG.sprite.texture, reticlePointIMG.color, reticlePointIMG.rectTransform.sizeDelta);
    }

    private void Start()
    {
        SetActive(false);

        PlayerManager.Instance.entranceScene.Subscribe((bool enter) =>
        {
            if (enter)
            {
                SetActive(PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple);
            }
            else
            {
                SetActive(false);
            }
        });
        // Screen mode switches matter only while a scene is entered; outside one the reticle stays
        // off.
        PlayerManager.Instance.switchScreenModeEvent.Where(__=> { return PlayerManager.Instance.entranceScene.Value; }).Subscribe((__) => {
            SetActive(PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple);
        });
    }

    void LateUpdate () {
		if (isActive)
        {
            container.rotation = PlayerManager.Instance.FacingRotation();
            UpdateAction();
        }
    }

    private void UpdateAction()
    {
        //simulator保留 因为AR中的鼠标需要检测控制器类型变动 对于ui操作冰雹Float最方便 于是将Float当做鼠标
        if (PlayerManager.Instance.GetCurrentController().actualControllerType.Value == PlayerControllerType.Float)
        {
            currentSelectGameObject.Value = EventSystem.current.currentSelectedGameObject;
            // Only one button is bound at a time, and while one is bound this branch is skipped. A
            // target that does not qualify leaves supperButton null, so it is checked again next
            // frame. Example: gazing from "Play" to "Pause" releases Play on the first frame and
            // binds Pause on the next.
            if (currentSelectGameObject.Value&&supperButton==null)
            {
                supperButton = currentSelectGameObject.Value.GetComponent(typeof(SupperButtonBase)) as SupperButtonBase;
                if (supperButton && supperButton.enabled && supperButton.fillUseabled)
                {
                    selectName = currentSelectGameObject.Value.name;
                    PointVisible(false);
                    CircelVisible(true);
                    // Repeat buttons skip the completion hook, so the circle stays up after each
                    // completion; an interruption always restores the point.
                    if (!supperButton.repeatButton)
                    {
                        supperButton.onComplete += HoverComplete;
                    }
                    supperButton.onInterupt += HoverComplete;
                    fillCompleteDisposable = supperButton.onFillProgress.Subscribe((float progress) =>
                    {
                        circle.fillAmount = progress;
                    });
                    supperButton.Execute();
                }
                else
                {
                    supperButton = null;
                }
               
            }
            else if(currentSelectGameObject.Value == null || currentSelectGameObject.Value.name!=selectName)
            {
                // Targets are compared by name, so a different object with the same name keeps the
                // binding.
                ReleaseButton();
            }
        }
        else
        {
            ReleaseButton();
        }
    }

    private void PointVisible(bool visible)
    {
        reticlePoint.SetActive(visible);
    }

    private void CircelVisible(bool visible)
    {
        // The fill resets to 0 on every show or hide, so a new hover starts empty.
        circle.fillAmount = 0;
        reticleCircle.gameObject.SetActive(visible);
    }

    private void HoverComplete()
    {
        PointVisible(true);
        CircelVisible(false);
    }

    private void ReleaseButton()
    {
        if (supperButton)
        {
            PointVisible(true);
            CircelVisible(false);
            // Unhooks exactly what binding hooked, disposes the progress subscription, then clears
            // supperButton so the next target can bind.
            if (!supperButton.repeatButton)
            {
                supperButton.onComplete -= HoverComplete;
            }
            supperButton.onInterupt -= HoverComplete;
            fillCompleteDisposable.Dispose();
            supperButton.Disposable();
            supperButton = null;
        }
    }
}
