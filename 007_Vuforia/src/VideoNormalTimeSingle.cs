/*
 * Time display for the single-screen overlay, writing both times to UI text and progress through
 * the 3D progress bar's SetProgress.
 */
using UnityEngine.UI;

public class VideoNormalTimeSingle : VideoTime
{
    public Text currentTimeLabel;
    public Text allTimeLabel;

    /// <summary>
    /// 进度条
    /// </summary>
    public Progressbar3D progressbar;


    public override void SetAllTime(string allTime)
    {
        base.SetAllTime(allTime);
        allTimeLabel.text = allTime;
    }

    public override void SetCurrentTime(string currentTime)
    {
        base.SetCurrentTime(currentTime);
        currentTimeLabel.text = currentTime;
    }

    public override void SetProgress(float value)
    {
        base.SetProgress(value);
        progressbar.SetProgress(value);
    }

    /// <summary>
    /// Public one-argument entry that passes a progress value straight to the inherited SeekVideo,
    /// with no raycast or conversion.
    /// </summary>
    public void SeekVideoProgress(float progress)
    {
        SeekVideo(progress);
    }
}
