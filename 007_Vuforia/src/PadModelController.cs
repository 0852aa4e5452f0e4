/// <summary>
/// Fills the inherited rotate, select, translate and zoom fields with the Pad variants of each
/// action when constructed.
/// </summary>
public class PadModelController : ModelControllerBase
{
    public PadModelController()
    {
        this.m_modelRotate = new PadExecuteModelRotate();
        this.m_modelSelect = new PadExecuteModelSelect();
        this.m_modelTranslate = new PadExecuteModelTranslate();
        this.m_modelZoom = new PadExecuteModelZoom();
    }
}
