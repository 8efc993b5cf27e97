/*
 * Exposes a read-only GameObject, teslaBladesParentGameObject.
 */
using UnityEngine;

interface ITeslaBladesHost
{
    GameObject teslaBladesParentGameObject { get; }
}
