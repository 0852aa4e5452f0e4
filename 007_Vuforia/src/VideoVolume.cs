/*
 * Abstract base for a volume control. Assigning volumeValue stores the value, passes it to the
 * subclass's SetVolumeValue hook and then notifies onFireProgress. SetVolumeEnabled toggles the
 * progress bar and notifies onFireEnabled, but only on a real change.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 音量
/// </summary>
public abstract class VideoVolume : MonoBehaviour
{
    public GameObject progressbarContainer;

    public GameObject container;

    public Action<bool> onFireEnabled;

    public Action<float> onFireProgress;

    public bool volumeEnalbed { get; protected set; }

    protected float m_volumeValue;

    /// <summary>
    /// Values are passed on unclamped and unfiltered, so reassigning the same value still reaches
    /// the hook and the listeners.
    /// </summary>
    public float volumeValue
    {
        get
        {
            return m_volumeValue;
        }
        set
        {
            m_volumeValue = value;
            SetVolumeValue(value);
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

    protected virtual void Awake()
    {
    
    }

    protected virtual void Start()
    {

    }

    protected abstract void SetVolumeValue(float value);

    protected virtual void SetVolumeEnabled(bool enabled)
    {
        // When the state is unchanged, the bar is not toggled and no event fires.
        if (volumeEnalbed == enabled)
            return;

        volumeEnalbed = enabled;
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
