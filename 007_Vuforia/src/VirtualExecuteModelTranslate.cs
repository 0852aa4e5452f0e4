/*
 * Marks translation active for a target while the scene manager moves the model to the centre and
 * then waits for its facing to settle. translateEnabled turns true in ExecuteTarget. It turns
 * false when both scene callbacks finish, on interrupt, or on Deinit.
 */
using UniRx;
using UnityEngine;

public class VirtualExecuteModelTranslate : ExecuteModelTranslateBase
{
    private BoolReactiveProperty m_translateEnabled;
    private Transform m_executeTarget;

    public VirtualExecuteModelTranslate()
    {
        m_translateEnabled = new BoolReactiveProperty(false);
    }

    override public void ExecuteProcess()
    {

    }

    override public void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;
        m_translateEnabled.Value = true;

        // The facing watch starts only after centring completes, because it is nested inside the
        // first callback.
        VRImportModelSceneManager.Instance.ModelToCenter(() => {
            VRImportModelSceneManager.Instance.MonitorFacingStatble(() =>
            {
                m_translateEnabled.Value = false;
            });
        });
    }

    override public void ExecuteInterupt()
    {
        base.ExecuteInterupt();

        m_translateEnabled.Value = false;
    }

    override public BoolReactiveProperty translateEnabled
    {
        get
        {
            return m_translateEnabled;
        }
    }

    override public Transform executeTarget
    {
        get
        {
            return m_executeTarget;
        }
    }

    override public void Deinit()
    {
        base.Deinit();

        m_translateEnabled.Value = false;
    }
}
