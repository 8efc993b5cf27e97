/*
 * Settable Rigidbody with settable active and inactive position vectors.
 */
using UnityEngine;

internal interface IRigidbodyPositions
{
    Rigidbody rb { get; set; }
    Vector3 activePosition { get; set; }
    Vector3 inactivePosition { get; set; }
}
