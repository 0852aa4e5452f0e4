/// <summary>
/// Fills the base controller's rotate, select, translate and zoom slots with the executors built
/// for handle input.
/// </summary>
public class HandleModelController : ModelControllerBase
{
    public HandleModelController()
    {
        this.m_modelRotate = new HandleExecuteModelRotate();
        this.m_modelSelect = new HandleExecuteModelSelect();
        this.m_modelTranslate = new HandleExecuteModelTranslate();
        this.m_modelZoom = new HandleExecuteModelZoom();
    }
}
