/*
 * Zoom executor with the combined contracts, a reactive zoom percentage and a reactive enabled
 * switch.
 */
using UniRx;
using UnityEngine;

public interface IExecuteModelZoom : IExecuteModel, IExecuteModelProcess, IExecuteModelInterupt, IExecuteModelInitialization
{
    FloatReactiveProperty zoomPercent { get; }
    BoolReactiveProperty zoomEnabled { get; }
}
