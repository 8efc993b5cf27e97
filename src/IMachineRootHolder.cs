using UnityEngine;

/// <summary>
/// The root object of the machine that a part belongs to.
/// </summary>
interface IMachineRootHolder
{
    GameObject machineRoot { get; }
}
