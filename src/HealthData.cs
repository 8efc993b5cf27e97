/// <summary>
/// Reads and writes one enabled flag through a getter and setter.
/// </summary>
interface HealthData
{
    bool GetEnabled();
    void SetEnabled( bool enabled );
}
