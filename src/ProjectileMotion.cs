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
    Vector3 __n394dc93683aa5f23cc12c51d() { return GetStartPosition(); }
    Vector3 GetOrigin() { return GetStartPosition(); }
    void __n5b44d5b788bb14939291395f(Vector3 position) { SetStartPosition(position); }
    Vector3 __n800aba5552dd48e9fa275166() { return GetControlPosition(); }
    Vector3 __n25f7e862c9a1ff18eba48981() { return GetLeftPosition(); }
    Vector3 __nad54f64d2bce051fd226e068() { return GetRightPosition(); }
    float __ncb32b96fa71f34c8ddcc3b24() { return GetSpeed(); }
}
