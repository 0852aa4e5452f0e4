/*
 * Time display for the large-screen overlay that mirrors current time, total time and progress
 * onto text meshes and a 3D progress bar. It seeks either by raycast or from a pointer click
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VideoNormalTime : VideoTime
{
    public TextMesh currentTimeMesh;
    public TextMesh allTimeMesh;

    /// <summary>
    /// 进度条
    /// </summary>
    public Progressbar3D progressbar;

    public override void SetAllTime(string allTime)
    {
        base.SetAllTime(allTime);
        allTimeMesh.text = allTime;
    }

    public override void SetCurrentTime(string currentTime)
    {
        base.SetCurrentTime(currentTime);
        currentTimeMesh.text = currentTime;
    }

    public override void SetProgress(float value)
    {
        base.SetProgress(value);
        progressbar.value.Value = value;
    }

    public void SeekVideo()
    {
        RaycastHit hit;
        // Seeks only when the player's ray hits, within the main camera's far clip distance, a
        // collider whose object is named "Collider"; the progress bar turns the hit point into a
        // progress value.
        if (Physics.Raycast(PlayerManager.Instance.GetRay(), out hit, Camera.main.farClipPlane)
            && hit.collider && hit.collider.name == "Collider")
        {
            SeekVideo(progressbar.CalculateProgress(hit.point));
        }
    }

    public void OnClick(PointerEventData eventData)
    {
        SeekVideo(progressbar.CalculateProgress(eventData.pointerCurrentRaycast.worldPosition));
    }
}
