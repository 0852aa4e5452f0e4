/// <summary>
/// Cursor phases: resting, clicked, and pressed down or released up.
/// </summary>
public enum CursorState
{
    Normal,
    Click,
    Down,
    Up,
}
