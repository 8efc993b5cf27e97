/// <summary>
/// Single float value with a getter and setter.
/// </summary>
internal interface PlayerAudioData
{
    float GetValue();
    void SetValue(float value);
}
