/*
 * Empty MonoBehaviour with no fields or methods; only its presence on a GameObject matters.
 */
using UnityEngine;

internal sealed class CubeCentrePosition : MonoBehaviour
{

}
