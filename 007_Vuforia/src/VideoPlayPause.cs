/*
 * Tracks whether video is playing or paused and swaps two icons to match: the play icon shows
 * while paused and the pause icon while playing. SetPlay and SetPause change the state, update the
 * icons and fire their event only when the state differs. ToggolePlayPause chooses between them.
 * SetDefaultState syncs the state and icons without firing any event.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 播放暂停
/// </summary>
public class VideoPlayPause : MonoBehaviour
{
    public event Action onFirePlay;

    public event Action onFirePause;

    public GameObject playIcon;

    public GameObject pauseIcon;

    [SerializeField]
    protected bool isPlaying;

    public GameObject container;

    public virtual void Active(bool active)
    {
        container.SetActive(active);
    }

    /// <summary>
    /// 设置初始的状态
    /// </summary>
    /// <param name="isPlaying"></param>
    public virtual void SetDefaultState(bool isPlaying)
    {
        this.isPlaying = isPlaying;
        playIcon.SetActive(!isPlaying);
        pauseIcon.SetActive(isPlaying);
    }

    public virtual void SetPlay()
    {
        // If already playing, return early so onFirePlay is not raised a second time for the same
        // state.
        if (isPlaying)
            return;
        isPlaying = true;
        playIcon.SetActive(false);
        pauseIcon.SetActive(true);

        if (onFirePlay != null)
        {
            onFirePlay();
        }
    }

    public virtual void SetPause()
    {
        if (!isPlaying)
            return;
        isPlaying = false;
        playIcon.SetActive(true);
        pauseIcon.SetActive(false);

        if (onFirePause != null)
        {
            onFirePause();
        }
    }

    /// <summary>
    /// 播放暂停切换
    /// </summary>
    public void ToggolePlayPause()
    {
        if (isPlaying)
            SetPause();
        else
            SetPlay();
    }
}
