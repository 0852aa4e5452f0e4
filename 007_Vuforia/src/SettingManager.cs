/*
 * Shows and hides the in-scene settings controls and re-raises button presses as events. Start
 * subscribes to PlayerManager's entranceScene. On entry it hides the escape mask and always fills
 * the 2D buttons, but it calibrates and fills the rotation buttons only when the screen mode is
 * Multiple and BaseSceneManager allows rotation. On leaving a scene it hides everything.
 * Screen-mode switches made inside a scene apply the same rotation test again. isActive, set by
 * SetActive, gates the per-frame button placement in LateUpdate.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UniRx;

public class SettingManager : MonoBehaviour
{
    public FunctionButtonController functionButtonController;
    public FunctionButton2DController functionButton2DController;
    public GameObject escapeButton;
    public GameObject settingButton;

    public GameObject escapeMask;

    public event System.Action closeEvent;
    /// <summary>
    /// Mirrors the last SetActive value; UpdateButtonPlace does nothing while it is false.
    /// </summary>
    private bool isActive;

    public delegate void SettingRotateButtonClick(FunctionButtonType type);

    public event SettingRotateButtonClick settingRotateButtonOnClick;

    public delegate void SettingRotateButton2DClick(FunctionButton2DType type);

    public event SettingRotateButton2DClick settingRotateButton2DOnClick;

    public void SetActive(bool active)
    {
        functionButtonController.Visible(active);
        isActive = active;
    }

    /// <summary>
    /// The button names passed to Init are the enum member names as text.
    /// </summary>
    public void SettingButtonActive(FunctionButtonType[] types)
    {
        functionButtonController.Init(types.Select(__ => __.ToString()).ToArray());
    }
    public void SettingButtonActive(FunctionButton2DType[] types)
    {
        functionButton2DController.Init(types.Select(__ => __.ToString()).ToArray());
    }

    public void SettingButtonActive(string[] names)
    {
        functionButtonController.Init(names);
    }

    public void SettingButtonActive(FunctionButtonType[] types, List<FunctionButton.FunctionButtonInfo> buttonsInfo)
    {
        // AddRange runs first, so the added button infos already exist when Init is called with
        // the names.
        functionButtonController.AddRange(buttonsInfo);
        functionButtonController.Init(types.Select(__ => __.ToString()).ToArray());
    }

    public void ButtonsActive(bool active)
    {
        escapeButton.SetActive(active);
        settingButton.SetActive(active);
    }

    public void EscapeMaskActive(bool active)
    {
        escapeMask.SetActive(active);
    }

    public FunctionButton GetButton(string name)
    {
        return functionButtonController.GetButton(name);
    }

    public void Close()
    {
        // The mask stays shown until the entranceScene handler hides it on the next scene entry.
        EscapeMaskActive(true);
        if (closeEvent != null)
            closeEvent();
    }

    public void Setting()
    {
        functionButton2DController.ToggleVisible();
    }

    /// <summary>
    /// Returns without calibrating unless the player is in a scene and rotation is both usable and
    /// enabled; Start, the screen-mode handler and PlayerManager.calibration all call it.
    /// </summary>
    public void Calibration()
    {
        if ((!PlayerManager.Instance.entranceScene.Value) || !BaseSceneManager.Instance.useableRotate.Value || !BaseSceneManager.Instance.RotateEnable())
            return;
        
        functionButtonController.Calibration();
    }

    public void FuncionButtonOnFire(FunctionButtonType type)
    {
        if (settingRotateButtonOnClick != null)
            settingRotateButtonOnClick(type);
    }

    public void FunctionButton2DOnFire(FunctionButton2DType type)
    {
        if (settingRotateButton2DOnClick != null)
            settingRotateButton2DOnClick(type);
    }

    void Start()
    {
        PlayerManager.Instance.entranceScene.Subscribe(enter =>
        {
            if (enter)
            {
                EscapeMaskActive(false);
                // For example, mode Multiple with useableRotate true and RotateEnable true gives
                // true; if any one is false, the rotation buttons are left as they were, but the
                // 2D buttons are still set.
                bool enable = PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple && BaseSceneManager.Instance.useableRotate.Value && BaseSceneManager.Instance.RotateEnable();
                if (enable)
                {
                    Calibration();
                    SettingButtonActive(BaseSceneManager.Instance.settingButtons.ToArray());
                }

                SettingButtonActive(BaseSceneManager.Instance.settingButtons2D.ToArray());
                ButtonsActive(true);

                // On entry, the rotation buttons' visibility follows useableRotate changes, with
                // RotateEnable and the screen mode checked again each time.
                BaseSceneManager.Instance.useableRotate.Subscribe(__ => 
                {
                    SetActive(__ && BaseSceneManager.Instance.RotateEnable() && PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple);
                });
            }
            else
            {
                SetActive(false);
                ButtonsActive(false);
            }
        });

        // Where drops switches made outside a scene; the entry handler covers the mode in force
        // when the scene is entered.
        PlayerManager.Instance.switchScreenModeEvent.Where(__ => PlayerManager.Instance.entranceScene.Value).Subscribe(__ => 
        {
            bool enable = __ == ScreenMode.Multiple && BaseSceneManager.Instance.useableRotate.Value && BaseSceneManager.Instance.RotateEnable();
            // Unlike the entry path, visibility is set directly here from the new mode.
            SetActive(enable);
            if (enable)
            {
                Calibration();
                SettingButtonActive(BaseSceneManager.Instance.settingButtons.ToArray());
            }

            SettingButtonActive(BaseSceneManager.Instance.settingButtons2D.ToArray());
        });

        // PlayerManager can trigger calibration too, but the checks inside Calibration still
        // apply.
        PlayerManager.Instance.calibration += Calibration;
    }

    void LateUpdate()
    {
        UpdateButtonPlace();
    }

    void UpdateButtonPlace()
    {
        // Placement runs only when the panel is visible, the player is in a scene and rotation is
        // usable.
        if ((!isActive) || (!PlayerManager.Instance.entranceScene.Value) || (!BaseSceneManager.Instance.useableRotate.Value))
            return;
        functionButtonController.UpdateButtonPlace();
    }
}
