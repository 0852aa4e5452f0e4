/*
 * Paired Init and Deinit calls for setting up and tearing down an executor.
 */
using UnityEngine;

public interface IExecuteModelInitialization
{
    void Init();

    void Deinit();
}
