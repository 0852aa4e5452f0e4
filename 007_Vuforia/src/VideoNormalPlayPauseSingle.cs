using UnityEngine;
/// <summary>
/// 普通模式的播放暂停按钮
/// </summary>
public class VideoNormalPlayPauseSingle : VideoPlayPause
{
}
