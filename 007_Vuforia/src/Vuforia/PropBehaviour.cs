namespace Vuforia
{
    /// <summary>
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// </summary>
    public class PropBehaviour : PropAbstractBehaviour
    {
    }
}
