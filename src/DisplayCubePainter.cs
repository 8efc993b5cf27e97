using UnityEngine;

/// <summary>
/// The cube of the paint tool that shows the colour about to be painted; the paint tool reacts
/// to colour keys only while it is shown.
/// </summary>
internal sealed class DisplayCubePainter : MonoBehaviour
{
}
