/// <summary>
/// One float control value with a getter and a setter.
/// </summary>
interface IFloatControl
{
    float GetControlValue();
    void SetControlValue(float value);
}
