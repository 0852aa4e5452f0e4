
/// <summary>
/// Large-screen rotate button: ToggleRotate runs the inherited OnClick, and Enter and Exit switch
/// its highlight.
/// </summary>
public class VideoNormalRotate : VideoRotate
{
    /// <summary>
    /// 高亮控制器
    /// </summary>
    public HighlightUI highlight;

    public void ToggleRotate()
    {
        OnClick();
    }
    public void Enter()
    {
        highlight.HighlightEnabled(true);
    }

    public void Exit()
    {
        highlight.HighlightEnabled(false);
    }
}
