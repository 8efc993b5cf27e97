/// <summary>
/// Paired minimum and maximum float values with getters and setters.
/// </summary>
internal interface IVehicleCamera
{
    float GetMinValue();
    void SetMinValue(float value);
    float GetMaxValue();
    void SetMaxValue(float value);
}
