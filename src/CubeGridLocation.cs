/*
 * Component storing a cube's grid coordinates as a Byte3 value.
 */
using UnityEngine;

internal sealed class CubeGridLocation : MonoBehaviour
{
    public Byte3 gridLocation;
}
