namespace Vuforia
{
    /// <summary>
    /// Class to handle ObjectTargets.
    /// </summary>
    /// <remarks>
    /// Changes made to this file could be overwritten when upgrading the Vuforia version,
    /// to implement custom behavior (for example to be notified when Trackbales update)
    /// extend the TrackableBehaviour class instead
    /// </remarks>
    public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
    {
    }
}
