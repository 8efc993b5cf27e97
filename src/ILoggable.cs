/*
 * Reads and writes velocity, anchor and offset vectors through getter-setter pairs.
 */
using UnityEngine;

interface ILoggable
{
    Vector3 GetVelocity();
    void SetVelocity( Vector3 velocity );
    Vector3 GetAnchor();
    void SetAnchor( Vector3 anchor );
    Vector3 GetOffset();
    void SetOffset( Vector3 offset );
}
