/*
 * Empty MonoBehaviour with no fields or methods; only its presence matters.
 */
using UnityEngine;

internal sealed class CubeHealthEffects : MonoBehaviour
{
}
