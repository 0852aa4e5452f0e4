namespace Vuforia
{
    /// <summary>
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom behavior, consider inheriting from this class
    /// or one of its derived classes instead.
    /// </summary>
    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}
