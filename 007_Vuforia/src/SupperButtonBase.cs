/*
 * Drives a timed fill for a button. Execute starts a per-frame coroutine that advances a timer by
 * deltaTime and publishes progress from 0 to 1 through onFillProgress. In single mode, reaching 1
 * calls FillComplete, which fires onComplete and resets. In repeat mode, the timer restarts at
 * every full fill and the completion count goes up; the subscription made in Start turns each new
 * count into a RepeatFillComplete call. Disabling the component ends the coroutine, resets the
 * fill and fires onInterupt.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using UniRx;
using UnityEngine.EventSystems;

/// <summary>
/// 带有长按激活、单击激活两个功能的按钮控件
/// </summary>
public class SupperButtonBase : MonoBehaviour
{
    [Tooltip("使用填充激活")]
    public bool fillUseabled = true;

    [Tooltip("填充需要时长")]
    public float fillTime = 0f;

    [Tooltip("是否重复激活")]
    public bool repeatButton = false;

    public event Action onComplete;

    public event Action onInterupt;

    protected FloatReactiveProperty m_onFillProgress;

    protected IntReactiveProperty m_onFillCompleteTimes;

    protected IDisposable timerDisposable;

    protected IDisposable fillCompleteTimesDisposable;

    private float timer;

    public FloatReactiveProperty onFillProgress
    {
        get
        {
            return m_onFillProgress;
        }
    }

    public IntReactiveProperty onFillCompleteTimes
    {
        get
        {
            return m_onFillCompleteTimes;
        }
    }

    /// <summary>
    /// Fraction of the fill covered by one frame: at 60 frames per second with fillTime 2, this is
    /// about 0.0167 / 2 ≈ 0.0083.
    /// </summary>
    public float fillStep
    {
        get
        {
            return Time.deltaTime / fillTime;
        }

    }

    public void Execute()
    {
        if (!repeatButton)
        {
            timerDisposable = Observable.FromMicroCoroutine(() => IProcess()).Subscribe();
        }
        else
        {
            timerDisposable = Observable.FromMicroCoroutine(() => IRepeatProcess()).Subscribe();
        }
    }

    /// <summary>
    /// Stops the running coroutine and zeroes the timer and completion count. The Where filter in
    /// Start ignores the zero, so a reset does not fire RepeatFillComplete.
    /// </summary>
    public void Disposable()
    {
        timerDisposable.Dispose();
        timer = 0;
        m_onFillCompleteTimes.Value = 0;
    }

    protected virtual void Awake()
    {
        m_onFillProgress = new FloatReactiveProperty(0f);
        m_onFillCompleteTimes = new IntReactiveProperty(0);
    }

    protected virtual void Start()
    {
        fillCompleteTimesDisposable = m_onFillCompleteTimes.Where(__ => __ > 0).Subscribe(RepeatFillComplete);
    }

    protected virtual void OnDestroy()
    {
        if (fillCompleteTimesDisposable != null)
        {
            fillCompleteTimesDisposable.Dispose();
        }
        if (timerDisposable != null)
        {
            timerDisposable.Dispose();
        }
    }

    protected virtual void FillComplete()
    {
        OnComplete();
        Disposable();
    }

    protected virtual void RepeatFillComplete(int times)
    {
        OnComplete();
    }

    protected void OnComplete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
    }

    protected void OnInterupt()
    {
        if (onInterupt != null)
        {
            onInterupt();
        }
    }

    private IEnumerator IProcess()
    {
        float process = 0f;
        while (process < 1f && enabled)
        {
            timer += Time.deltaTime;
            // timer / fillTime gives the fraction: with fillTime 2, after 1.5 seconds it is 0.75,
            // and Lerp clamps it to 1 once the time is reached.
            process = Mathf.Lerp(0f, 1f, timer / fillTime);
            m_onFillProgress.Value = process;
            yield return null;
        }

        if (process >= 1f)
        {
            FillComplete();
        }
        else
        {
            Disposable();
            OnInterupt();
        }
    }

    private IEnumerator IRepeatProcess()
    {
        float process = 0f;
        int repeatTimes = 0;
        while (enabled)
        {
            timer += Time.deltaTime;
            process = Mathf.Lerp(0f, 1f, timer / fillTime);
            m_onFillProgress.Value = process;
            if (process >= 1)
            {
                timer = 0f;
                // A rising count is published instead of a flag, so every full fill is a new
                // value. For example, with fillTime 1, holding for 3 seconds publishes 1, 2 and 3.
                m_onFillCompleteTimes.Value = ++repeatTimes;
            }
            yield return null;
        }

        if (!enabled)
        {
            Disposable();
            OnInterupt();
        }
    }
}
