/*
 * Selection executor that reports its currently selected object through a reactive property.
 */
using UniRx;
using UnityEngine;

public interface IExecuteModelSelect : IExecuteModelProcess, IExecuteModelInitialization
{
    ReactiveProperty<GameObject> selectTarget { get; }
}
