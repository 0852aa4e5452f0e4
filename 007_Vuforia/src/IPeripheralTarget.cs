/*
 * Target for a peripheral handle, run with an optional command string.
 */
using UnityEngine;

public interface IPeripheralTarget{
    string handle { get; set; }

    void Execute(string command = "");
}
