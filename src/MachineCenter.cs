using UnityEngine;

/// <summary>
/// Marks the object at a machine's centre of mass, where the machine's sounds play from.
/// </summary>
internal sealed class MachineCenter : MonoBehaviour
{
}
