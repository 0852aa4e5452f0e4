/*
 * Rotation executor that combines the target, process, interrupt and init contracts, with a
 * reactive on/off switch.
 */
using UniRx;
using UnityEngine;

public interface IExecuteModelRotate : IExecuteModel, IExecuteModelProcess, IExecuteModelInterupt, IExecuteModelInitialization
{
    BoolReactiveProperty rotateEnabled { get; }
}
