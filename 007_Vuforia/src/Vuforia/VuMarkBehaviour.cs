namespace Vuforia
{
    /// <summary>
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom behavior, consider inheriting from this class instead.
    /// </summary>
    public class VuMarkBehaviour : VuMarkAbstractBehaviour
    {
    }
}
