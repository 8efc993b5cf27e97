/// <summary>
/// Reads and writes one float value through a getter and setter.
/// </summary>
interface HealthData2
{
    float GetValue();
    void SetValue( float value );
}
