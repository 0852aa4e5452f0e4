/*
 * Adds pointer highlighting to the large-screen play/pause button.
 */
using UnityEngine;
/// <summary>
/// 普通模式的播放暂停按钮
/// </summary>
public class VideoNormalPlayPause : VideoPlayPause
{
    public HighlightUI playHighlight;
    public HighlightUI pauseHighlight;

    public void Enter()
    {
        // Only an icon whose GameObject is currently active is highlighted; if both are active,
        // both change.
        if (playHighlight.gameObject.activeSelf)
        {
            playHighlight.HighlightEnabled(true);
        }
        if (pauseHighlight.gameObject.activeSelf)
        {
            pauseHighlight.HighlightEnabled(true);
        }
    }

    public void Exit()
    {
        // Same active check as Enter, so a hidden icon keeps its highlight state.
        if (playHighlight.gameObject.activeSelf)
        {
            playHighlight.HighlightEnabled(false);
        }
        if (pauseHighlight.gameObject.activeSelf)
        {
            pauseHighlight.HighlightEnabled(false);
        }
    }
}
