/*
 * Executor contract that holds a target Transform, set through ExecuteTarget and read through
 * executeTarget.
 */
using UnityEngine;

public interface IExecuteModel
{
    Transform executeTarget { get; }

    void ExecuteTarget(Transform target);
}
