/*
 * Groups four executors, rotate, select, translate and zoom, that each subclass constructor
 * assigns. Init and Deinit pass on to all four in that fixed order and flip hasInitial, which the
 * factory reads to decide whether a controller needs Deinit.
 */
using UnityEngine;

public abstract class ModelControllerBase : IModelController
{
    protected IExecuteModelRotate m_modelRotate;
    protected IExecuteModelSelect m_modelSelect;
    protected IExecuteModelTranslate m_modelTranslate;
    protected IExecuteModelZoom m_modelZoom;
    protected Transform m_target;
    protected bool m_hasInitial = false;

    public IExecuteModelRotate modelRotate
    {
        get
        {
            return m_modelRotate;
        }
    }

    public IExecuteModelSelect modelSelect
    {
        get
        {
            return m_modelSelect;
        }
    }

    public IExecuteModelTranslate modelTranslate
    {
        get
        {
            return m_modelTranslate;
        }
    }

    public IExecuteModelZoom modelZoom
    {
        get
        {
            return m_modelZoom;
        }
    }

    public Transform target
    {
        get
        {
            return m_target;
        }
    }

    public bool hasInitial
    {
        get
        {
            return m_hasInitial;
        }
    }

    /// <summary>
    /// All four slots must be set before this runs. The flag is raised first, so it reads true even
    /// if one executor's Init throws.
    /// </summary>
    public virtual void Init()
    {
        m_hasInitial = true;

        m_modelRotate.Init();
        m_modelSelect.Init();
        m_modelTranslate.Init();
        m_modelZoom.Init();
    }

    public virtual void Deinit()
    {
        m_hasInitial = false;

        m_modelRotate.Deinit();
        m_modelSelect.Deinit();
        m_modelTranslate.Deinit();
        m_modelZoom.Deinit();
    }
}
