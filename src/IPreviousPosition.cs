/*
 * One read-write Vector3, previousPos.
 */
using UnityEngine;

interface IPreviousPosition
{
    Vector3 previousPos { get; set; }
}
