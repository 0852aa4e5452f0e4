/*
 * Abstract base for a brightness control. Assigning lightValue stores the value, passes it to the
 * subclass's SetLightValue hook and then notifies onFireProgress. SetLightEnabled shows or hides
 * the progress bar and notifies onFireEnabled, but only when the state actually changes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 亮度
/// </summary>
public abstract class VideoLight : MonoBehaviour
{
    public GameObject progressbarContainer;

    public GameObject container;

    public Action<bool> onFireEnabled;

    public Action<float> onFireProgress;

    public bool lightEnalbed { get; protected set; }

    protected float m_lightValue;

    /// <summary>
    /// The value is not clamped or compared, so every assignment reaches the subclass hook and the
    /// listeners, even a repeat of the same value.
    /// </summary>
    public float lightValue
    {
        get
        {
            return m_lightValue;
        }
        set
        {
            m_lightValue = value;
            // The hook runs before listeners are notified, so they see a value that has already
            // been applied.
            SetLightValue(value);
            if (onFireProgress != null)
            {
                onFireProgress(value);
            }
        }
    }

    public virtual void Active(bool active)
    {
        container.SetActive(active);
    }

    public virtual void SetControllerValue(float value)
    {

    }

    protected virtual void Start()
    {

    }

    protected abstract void SetLightValue(float value);

    protected virtual void SetLightEnabled(bool enabled)
    {
        if (lightEnalbed == enabled)
            return;

        lightEnalbed = enabled;
        progressbarContainer.SetActive(enabled);

        if (onFireEnabled != null)
        {
            onFireEnabled(enabled);
        }
    }

    protected virtual void OnDestroy()
    {

    }

}
