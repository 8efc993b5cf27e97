using UnityEngine;

internal interface ProjectileMotion
{
    Vector3 GetStartPosition();
    void SetStartPosition(Vector3 position);
    Vector3 GetEndPosition();
    void SetEndPosition(Vector3 position);
    /// <summary>
    /// Five Vector3 points plus speed, each with its own setter and no cross-checks.
    /// </summary>
    Vector3 GetControlPosition();
    void SetControlPosition(Vector3 position);
    float GetSpeed();
    void SetSpeed(float speed);
    Vector3 GetLeftPosition();
    void SetLeftPosition(Vector3 position);
    Vector3 GetRightPosition();
    void SetRightPosition(Vector3 position);
    // The projectile engines read the start as the origin, the control point as the velocity,
    // the left point as the launch position and the right point as the direction.
}
