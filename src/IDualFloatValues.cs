/// <summary>
/// Holds two floats, each with a separate getter and setter.
/// </summary>
interface IDualFloatValues
{
    float GetFirstFloat();
    void SetFirstFloat(float value);
    float GetSecondFloat();
    void SetSecondFloat(float value);
}
