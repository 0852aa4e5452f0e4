/*
 * Drives a loading overlay. Loading(true) shows rotateUI and spins it through a UniRx
 * micro-coroutine, and Loading(false) disposes that coroutine and hides it. The progress setter
 * writes the fill amount and reveals the progress image, which Complete hides again. ResetState
 * returns every part to idle, and the coroutine subscription is released on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ARModeShowPlaneUIController : MonoBehaviour
{
    public GameObject container;

    public Transform rotateUI;
    public float rotateSpeed = 3f;

    public GameObject updateMark;
    public Image progressUI;

    private float m_progress;

    private System.IDisposable visibleDisposable;
    /// <summary>
    /// Assigning any value, even 0, makes the progress image visible, so ResetState leaves it shown
    /// with an empty fill until Complete hides it.
    /// </summary>
    public float progress
    {
        set
        {
            m_progress = value;
            progressUI.fillAmount = value;
            if (!progressUI.gameObject.activeSelf)
            {
                progressUI.gameObject.SetActive(true);
            }
        }
        get
        {
            return m_progress;
        }
    }
    public void Visible(bool visible)
    {
        container.SetActive(visible);
    }

    public void Loading(bool loadState)
    {
        if (loadState)
        {
            rotateUI.gameObject.SetActive(true);
            // The handle is kept so Loading(false) and OnDestroy can stop the spin.
            visibleDisposable = Observable.FromMicroCoroutine(IRotate).Subscribe();
        }
        else
        {
            if (visibleDisposable != null)
            {
                visibleDisposable.Dispose();
            }
            rotateUI.gameObject.SetActive(false);
        }
    }

    public void ResetState()
    {
        Loading(false);
        progress = 0;
        UpdateMarkVisible(false);
    }

    public void UpdateMarkVisible(bool visible)
    {
        updateMark.SetActive(visible);
    }

    public void Complete()
    {
        Debug.Log("Complete");
        progressUI.gameObject.SetActive(false);
        UpdateMarkVisible(false);
    }

    IEnumerator IRotate()
    {
        while (true)
        {
            // Turns by rotateSpeed degrees about local Z once per frame, so the rate follows frame
            // rate: 3 at 60 fps is 180 degrees a second.
            rotateUI.Rotate(0, 0, rotateSpeed, Space.Self);
            yield return null;
        }
    }

    void OnDestroy()
    {
        if (visibleDisposable != null)
        {
            visibleDisposable.Dispose();
        }
    }
}
