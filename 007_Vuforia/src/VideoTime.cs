/*
 * Holds the current and total time as display strings, plus a seek callback. Subclasses override
 * SetProgress and call SeekVideo, which forwards a progress value to seek when a callback is
 * assigned.
 */
using System;
using UnityEngine;

/// <summary>
/// 时间
/// </summary>
public class VideoTime : MonoBehaviour
{
    public GameObject container;

    public Action<float> seek;

    [SerializeField]
    protected string currentTime;

    [SerializeField]
    protected string allTime;

    public virtual void Active(bool active)
    {
        container.SetActive(active);
    }

    public virtual void SetCurrentTime(string currentTime)
    {
        this.currentTime = currentTime;
    }

    public virtual void SetAllTime(string allTime)
    {
        this.allTime = allTime;
    }

    public virtual void SetProgress(float value)
    {

    }

    protected virtual void SeekVideo(float progress)
    {
        if (seek != null)
        {
            seek(progress);
        }
    }
}
