/// <summary>
/// Fills the base controller's rotate, select, translate and zoom slots with the Virtual executors
/// the factory returns for Virtual2D.
/// </summary>
public class VirtualModelController : ModelControllerBase
{
    public VirtualModelController()
    {
        this.m_modelRotate = new VirtualExecuteModelRotate();
        this.m_modelSelect = new VirtualExecuteModelSelect();
        this.m_modelTranslate = new VirtualExecuteModelTranslate();
        this.m_modelZoom = new VirtualExecuteModelZoom();
    }
}
