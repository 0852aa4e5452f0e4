/// <summary>
/// Fills the base controller's rotate, select, translate and zoom slots with the executors built
/// for head input.
/// </summary>
public class HeadModelController : ModelControllerBase
{
    public HeadModelController()
    {
        this.m_modelRotate = new HeadExecuteModelRotate();
        this.m_modelSelect = new HeadExecuteModelSelect();
        this.m_modelTranslate = new HeadExecuteModelTranslate();
        this.m_modelZoom = new HeadExecuteModelZoom();
    }
}
