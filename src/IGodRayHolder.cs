/*
 * Exposes a GameObject array, godRays; the property is read-only, but the array's elements stay
 * writable.
 */
using UnityEngine;

interface IGodRayHolder
{
    GameObject[] godRays { get; }
}
