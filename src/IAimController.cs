/*
 * Declares read-write aim state through paired Get/Set or Is/Set methods for speed, smoothing,
 * range, spread, recoil, two rotations, three flags and two vectors. The interface ties no value
 * to another, so any clamping or coupling is left to the implementer.
 */
using UnityEngine;

interface IAimController
{
    float GetAimSpeed();
    void SetAimSpeed(float value);
    float GetAimSmoothing();
    void SetAimSmoothing(float value);
    float GetAimRange();
    void SetAimRange(float value);
    float GetAimSpread();
    void SetAimSpread(float value);
    float GetAimRecoil();
    void SetAimRecoil(float value);
    Quaternion GetAimRotation();
    void SetAimRotation(Quaternion value);
    Quaternion GetAimOffsetRotation();
    void SetAimOffsetRotation(Quaternion value);
    bool IsAimEnabled();
    void SetAimEnabled(bool value);
    bool IsAimLocked();
    void SetAimLocked(bool value);
    bool IsAimVisible();
    void SetAimVisible(bool value);
    Vector3 GetAimTarget();
    void SetAimTarget(Vector3 value);
    Vector3 GetAimDirection();
    void SetAimDirection(Vector3 value);
    /// <summary>
    /// aimToPoint is the only member here without a setter, so callers cannot change it through
    /// this interface.
    /// </summary>
    bool aimToPoint { get; }
}
