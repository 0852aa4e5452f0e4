/*
 * Translation executor with the same combined contracts and a reactive translateEnabled switch.
 */
using UniRx;
using UnityEngine;

public interface IExecuteModelTranslate : IExecuteModel, IExecuteModelProcess, IExecuteModelInterupt, IExecuteModelInitialization
{   
    BoolReactiveProperty translateEnabled { get; }
}
