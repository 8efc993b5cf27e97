/*
 * Exposes a read-only GameObject named regularParent.
 */
using UnityEngine;

internal interface IComponentTimer
{
    GameObject regularParent { get; }
}
