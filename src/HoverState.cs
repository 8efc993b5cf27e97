/*
 * Holds visible and frozen flags and a Vector3 offset, each settable.
 */
using UnityEngine;

interface HoverState
{
    bool GetIsVisible();
    void SetIsVisible( bool isVisible );
    bool GetIsFrozen();
    void SetIsFrozen( bool isFrozen );
    Vector3 GetOffset();
    void SetOffset( Vector3 offset );
}
