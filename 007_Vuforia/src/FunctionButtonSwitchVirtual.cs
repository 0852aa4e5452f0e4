/*
 * A function button whose enabled look follows AR availability and can also be flipped by hand.
 * Start subscribes to ARUsable, which sets the active state, and to pad interactability, which
 * shows the separate button object only while the pad is not interactable. Init also registers on
 * the setting manager's settingRotateButtonOnClick event; of the types it receives, only
 * SWITCH_VIRTUAL flips the state. OnDestroy undoes both subscriptions and the event registration.
 */
using UnityEngine;
using System;
using UniRx;
using UnityEngine.SceneManagement;

public class FunctionButtonSwitchVirtual : FunctionButton
{
    public Material activeMaterial;
    public Color activeColor;
    public Color inactiveColor;
    [SerializeField]
    private bool active = true;
    public GameObject button;

    private IDisposable arDisposable;
    private IDisposable padInteractableDisposable;

    protected override void Start()
    {
        base.Start();
        arDisposable = PlayerManager.Instance.configManager.ARUsable.Subscribe(
            __ =>
            {
                // Each change in AR availability overwrites the state, replacing any manual
                // toggle.
                Active(__);
            });
        padInteractableDisposable = PlayerManager.Instance.peripheralManager.padInteractable.Subscribe(interactable =>
        {
            button.SetActive(!interactable);
        });
    }

    public override void Init()
    {
        base.Init();
        // Registered on every Init call and removed once in OnDestroy, so Init must run only once
        // to avoid a duplicate handler.
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick += OnClick;
    }

    public override void Visible(bool visible)
    {
        base.Visible(visible);
        if (visible)
        {
            // Showing the button re-syncs it with AR availability, which discards an earlier
            // manual toggle.
            Active(PlayerManager.Instance.configManager.ARUsable.Value);
        }

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // These disposables are only assigned in Start, so Start must have run before the object
        // is destroyed.
        arDisposable.Dispose();
        padInteractableDisposable.Dispose();
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick -= OnClick;
    }

    private void Active(bool active)
    {
        this.active = active;
        // While inactive, HighlightUI ignores hover changes, and the material colour set below is
        // applied directly.
        highlightUI.interactable = active;
        activeMaterial.SetColor("_Color", active ? activeColor : inactiveColor);
    }

    /// <summary>
    /// Receives the type of whichever button fired. Every case except SWITCH_VIRTUAL is left empty.
    /// </summary>
    private void OnClick(FunctionButtonType buttonType)
    {
        switch (buttonType)
        {
            case FunctionButtonType.BACK:
                break;
            case FunctionButtonType.CALIBRATION:
                break;
            case FunctionButtonType.SWITCH_VIRTUAL:
                Active(!active);
                break;
            case FunctionButtonType.VOLUME:
                break;
            case FunctionButtonType.LIGHT:
                break;
            default:
                break;
        }
    }
}
