/*
 * Single ExecuteProcess entry point that the select, rotate, translate and zoom executors all
 * inherit.
 */
using UnityEngine;

public interface IExecuteModelProcess
{
    void ExecuteProcess();
}
