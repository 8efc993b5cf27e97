/*
 * Reads and writes pivot and target vectors.
 */
using UnityEngine;

interface IVector3Properties
{
    Vector3 GetPivot();
    void SetPivot( Vector3 pivot );
    Vector3 GetTarget();
    void SetTarget( Vector3 target );
}
