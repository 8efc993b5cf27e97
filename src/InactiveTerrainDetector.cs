using UnityEngine;

/// <summary>
/// Marks the rigidbody of a detached weapon body, which starts kinematic and so takes no part in
/// the simulation until something makes it move.
/// </summary>
internal sealed class InactiveTerrainDetector : MonoBehaviour
{
}
