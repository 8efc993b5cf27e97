/*
 * Holds an inspector-set colour value for global fog.
 */
using UnityEngine;

internal sealed class SceneFog : MonoBehaviour
{
    public Color globalFogColor;
}
