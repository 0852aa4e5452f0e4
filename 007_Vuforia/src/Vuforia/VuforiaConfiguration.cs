namespace Vuforia
{
    /// <summary>
    /// This class is the runtime instance of the VuforiaAbstractConfiguration class
    /// </summary>
    public class VuforiaConfiguration : VuforiaAbstractConfiguration
    {

    }
}
