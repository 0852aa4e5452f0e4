/*
 * Groups the select, rotate, translate and zoom executors around one target, with Init, Deinit and
 * a hasInitial flag.
 */
using UnityEngine;

public interface IModelController
{
    Transform target { get; }

    IExecuteModelSelect modelSelect { get; }
    IExecuteModelRotate modelRotate { get; }
    IExecuteModelTranslate modelTranslate { get; }
    IExecuteModelZoom modelZoom { get; }

    bool hasInitial { get; }

    void Init();

    void Deinit();

}
