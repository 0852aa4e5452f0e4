namespace Vuforia
{
	/// <summary>
	/// A custom handler that implements the HideExcessAreaAbstractBehaviour interface.
	/// </summary>
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {

    }
}
