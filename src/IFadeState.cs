/// <summary>
/// Get and set pairs for a fading flag and fade-in and fade-out times.
/// </summary>
interface IFadeState
{
    bool GetIsFading();
    void SetIsFading(bool value);
    float GetFadeInTime();
    void SetFadeInTime(float value);
    float GetFadeOutTime();
    void SetFadeOutTime(float value);
}
