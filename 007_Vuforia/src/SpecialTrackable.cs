/*
 * Vuforia TrackableBehaviour whose InternalUnregisterTrackable override is empty, so that step
 * does nothing.
 */
using UnityEngine;
using Vuforia;
using HRKit;
/// <summary>
/// 手动处理移除
/// </summary>
public class SpecialTrackable : TrackableBehaviour {
    protected override void InternalUnregisterTrackable()
    {
    }
}
