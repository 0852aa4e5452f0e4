namespace Vuforia
{
	/// <summary>
	/// A custom handler that implements the ImageTargetAbstractBehaviour interface.
	/// </summary>
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {

    }
}
