/// <summary>
/// Function button kinds with fixed values from 0 to 4, from back to light.
/// </summary>
public enum FunctionButtonType
{
    BACK = 0,
    CALIBRATION = 1,
    SWITCH_VIRTUAL = 2,
    VOLUME = 3,
    LIGHT = 4,
}
