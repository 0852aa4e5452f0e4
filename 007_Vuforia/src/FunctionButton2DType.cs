/// <summary>
/// Function buttons of the 2D interface, numbered from 1: calibration and screen switching.
/// </summary>
public enum FunctionButton2DType
{
    CALIBRATION = 1,
    SWITCH_SCREEN = 2,
}
