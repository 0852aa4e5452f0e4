/// <summary>
/// Kinds of peripheral input: a single button or a pad.
/// </summary>
public enum PeripheralKeyType
{
    Button,
    Pad,
}
