/*
 * Keeps a reactive loading flag and shows an icon container while it is true, spinning the
 * container each frame by effectRunSpeed degrees around the world forward axis. Loading drives
 * both the flag and the spin. Awake must run first because it creates isLoading and caches the
 * container's transform.
 */
using System.Collections;
using UnityEngine;
using UniRx;

public class LoadingUIManager : MonoBehaviour
{
    public BoolReactiveProperty isLoading { get; private set; }
    public GameObject loadingICONContainer;
    private Transform containerTransform;

    private System.IDisposable effectRunDisposable;
    public float effectRunSpeed = 1f;
    private Vector3 effectRunAxis = Vector3.forward;
    private void Awake()
    {
        isLoading = new BoolReactiveProperty(false);
        containerTransform = loadingICONContainer.transform;
    }
    public void Loading(bool isLoading)
    {
        // Calls that pass the current value return here, so the spin coroutine is not restarted.
        if (this.isLoading.Value == isLoading)
        {
            return;
        }
        this.isLoading.Value = isLoading;
        Effect(isLoading);
        loadingICONContainer.SetActive(isLoading);
    }

    private void Effect(bool run)
    {
        if(effectRunDisposable!=null)
        {
            effectRunDisposable.Dispose();
        }
        if (run)
        {
            effectRunDisposable = Observable.FromMicroCoroutine(IEffectRun).Subscribe();
        }
    }
    IEnumerator IEffectRun()
    {
        while (true)
        {
            containerTransform.Rotate(effectRunAxis, effectRunSpeed, Space.World);
            yield return null;
        }
    }
}
