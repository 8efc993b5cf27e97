/// <summary>
/// Reads and writes one float value.
/// </summary>
interface IVehicleInput
{
    float GetValue();
    void SetValue( float value );
}
