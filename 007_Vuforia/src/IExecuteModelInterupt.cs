/*
 * Executor that can be interrupted, with excuteInteruptEvent exposed for subscribers.
 */
using System;
using UnityEngine;

public interface IExecuteModelInterupt {
    event Action excuteInteruptEvent;

    void ExecuteInterupt();
}
