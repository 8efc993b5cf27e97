/// <summary>
/// Two floats, each read and written through its own Get and Set pair.
/// </summary>
interface IDualFloatControl
{
    float GetFirstControl();
    void SetFirstControl(float value);
    float GetSecondControl();
    void SetSecondControl(float value);
}
