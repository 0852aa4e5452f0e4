using UnityEngine;

namespace Vuforia
{
    /// <remarks>
    /// Changes made to this file could be overwritten when upgrading the Vuforia version,
    /// to implement custom behavior extend the VideoBackgroundAbstractBehaviour class instead
    /// </remarks>
    [RequireComponent(typeof(Camera))]
    public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
    {
    }
}
