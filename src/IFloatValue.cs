/// <summary>
/// The plainest float holder: GetValue reads it and SetValue writes it.
/// </summary>
interface IFloatValue
{
    float GetValue();
    void SetValue(float value);
}
