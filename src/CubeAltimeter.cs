using UnityEngine;

/// <summary>
/// Marks an altimeter cube; a machine with one gets the altimeter HUD.
/// </summary>
internal sealed class CubeAltimeter : MonoBehaviour
{
}
