/*
 * Base for scenes that enter from and leave to a jump scene. Start wires the setting manager's
 * close and rotate events, the Android escape button, screen-mode switches and optional peripheral
 * keys, and it collects the subscriptions in one CompositeDisposable. Escape undoes that wiring,
 * resets peripherals and loads "Media Jumper", whose callbacks clear the loaded flag, deinit the
 * platform and, for escapes started through EscapeAndEvent, notify the connect manager. OnDestroy
 * runs Escape if it has not run yet, so the teardown happens once either way.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class BaseSceneManager : SceneInitialization
{
    /// <summary>
    /// Assigned in Awake; the getter searches the scene only while nothing is assigned.
    /// </summary>
    private static BaseSceneManager instance = null;
    public static BaseSceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BaseSceneManager>();
            }
            return instance;
        }
    }
    public List<FunctionButtonType> settingButtons;
    public List<FunctionButton2DType> settingButtons2D;
    
    private CompositeDisposable compositeDisposable = new CompositeDisposable();

    private bool hasEscape;
    /// <summary>
    /// Static, so calibration runs once for the whole process rather than once per scene.
    /// </summary>
    private static bool hasCalibration;
    private bool loadedScene;

    /// <summary>
    /// fireEscapeEvent marks an escape begun by EscapeAndEvent, so the load callback also calls
    /// EscapeAction. escapeButtonFire lets the Android escape button act once per Start.
    /// </summary>
    private bool fireEscapeEvent;
    private bool escapeButtonFire;

    //场景是否可旋转
    public BoolReactiveProperty useableRotate { get; protected set; }
    public abstract bool RotateEnable();

    protected abstract void FirePeripherButton(PeripheralButtonType buttonType);
    public enum PeripheralButtonType
    {
        Fire,
        Back,
        HomePage
    }

    public bool bindinPeripheralButton = true;
    public void EscapeAndEvent()
    {
        fireEscapeEvent = true;
        Escape();
    }

    public virtual void Escape()
    {
        Debug.Log("Escape Scene: " + SceneManager.GetActiveScene().name);
        // Set first so OnDestroy does not call Escape a second time.
        hasEscape = true;
        PlayerManager.Instance.settingManager.closeEvent -= EscapeAndEvent;
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick -= FireFunctionButton;
        AndroidMessageManager.Instance.callEscapeButton -= AndroidCallEscapeButton;
        // Disposes the screen-mode and peripheral key subscriptions that Start added.
        compositeDisposable.Dispose();
        PlayerManager.Instance.entranceScene.Value = false;

        PlayerManager.Instance.peripheralManager.ResetDefault();

        PlayerManager.Instance.LoadScene("Media Jumper", () =>
        {
            JumperSceneOver();
        }, () =>
        {
            // Cleared here so the next LoadScene call is not skipped.
            loadedScene = false;
            PlayerManager.Instance.DeinitPlatform();
            if (fireEscapeEvent)
            {
                Debug.Log("Unity Escape");
                PlayerManager.Instance.connectManager.EscapeAction();
                fireEscapeEvent = false;
            }
        }, true);
    }

    public virtual void LoadScene()
    {
        // Later calls do nothing until the second load callback in Escape clears loadedScene.
        if (loadedScene)
        {
            return;
        }
        loadedScene = true;
    }

    public virtual void SwitchRotate()
    {
        if (!RotateEnable())
        {
            return;
        }
        useableRotate.Value = !useableRotate.Value;
    }

    public void AndroidCallEscapeButton()
    {
        // Ignored before LoadScene has run and after the first press, until Start resets
        // escapeButtonFire.
        if (!loadedScene)
        {
            return;
        }
        if (escapeButtonFire)
        {
            return;
        }
        escapeButtonFire = true;
        EscapeAndEvent();
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        // Seeded from the subclass's RotateEnable, which is therefore called during Awake.
        useableRotate = new BoolReactiveProperty(RotateEnable());
    }

    protected override void Start()
    {
        base.Start();
        PlayerManager.Instance.settingManager.closeEvent += EscapeAndEvent;
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick += FireFunctionButton;
        AndroidMessageManager.Instance.callEscapeButton += AndroidCallEscapeButton;
        // Reacts only while entranceScene is true, which Start sets below and Escape clears. The
        // base LoadScene returns early here while loadedScene is still set.
        PlayerManager.Instance.switchScreenModeEvent.Where(v => PlayerManager.Instance.entranceScene.Value).Subscribe(v =>
        {
            InitScene();
            LoadScene();
        }).AddTo(compositeDisposable);
        escapeButtonFire = false;
        PlayerManager.Instance.entranceScene.Value = true;
        LoadScene();
        if (!hasCalibration)
        {
            hasCalibration = true;
            PlayerManager.Instance.Calibration();
        }
        // Keys are bound only when binding is on, the config allows peripherals and the selected
        // device has a non-empty raw message. Each key forwards only state 1, and its subscription
        // is disposed by Escape.
        if (bindinPeripheralButton && PlayerManager.Instance.configManager.GetPeripheralUseable() && !string.IsNullOrEmpty(PlayerManager.Instance.selectDeviceRecording.rawMessage))
        {
            PeripheralMain.KeyByHandle(PlayerManager.Instance.selectDeviceRecording.deviceName, ConstData.PERIPHERAL_HANDLE_FIRE, key =>
            {
                key.Subscribe(state =>
                {
                    if (state == 1)
                    {
                        FirePeripherButton(PeripheralButtonType.Fire);
                    }
                }).AddTo(compositeDisposable);
            });
            PeripheralMain.KeyByHandle(PlayerManager.Instance.selectDeviceRecording.deviceName, ConstData.PERIPHERAL_HANDLE_BACK, key =>
            {
                key.Subscribe(state =>
                {
                    if (state == 1)
                    {
                        FirePeripherButton(PeripheralButtonType.Back);
                    }
                }).AddTo(compositeDisposable);
            });
            PeripheralMain.KeyByHandle(PlayerManager.Instance.selectDeviceRecording.deviceName, ConstData.PERIPHERAL_HANDLE_HOMEPAGE, key =>
            {
                key.Subscribe(state =>
                {
                    if (state == 1)
                    {
                        FirePeripherButton(PeripheralButtonType.HomePage);
                    }
                }).AddTo(compositeDisposable);
            });
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Ensures handlers are detached and the jump scene loads even when the scene is destroyed
        // without an escape.
        if (!hasEscape)
        {
            Escape();
        }
    }

    protected virtual void FireFunctionButton(FunctionButtonType buttonType)
    {

    }

    protected virtual void JumperSceneOver()
    {
    }
}
