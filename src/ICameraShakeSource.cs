/// <summary>
/// Read-only access to a CameraShake, its intensity and duration, and whether it is shaking.
/// </summary>
interface ICameraShakeSource
{
    CameraShake GetCameraShake();
    float GetShakeIntensity();
    float GetShakeDuration();
    bool IsShaking();
}
