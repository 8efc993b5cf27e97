/// <summary>
/// Reads and writes one float turn rate.
/// </summary>
interface ITurnRateValue
{
    float GetTurnRate();
    void SetTurnRate( float turnRate );
}
