/// <summary>
/// Holds a flight name plus nullable hand and power-up type values, all set once in the constructor
/// and read-only afterwards.
/// </summary>
class CubeQueryParams
{
    public readonly string flightName;
    public readonly bool? useLeftHand;
    public readonly ClanRole? powerUpType;
    public CubeQueryParams(string pFlightName, bool? pUseLeftHand, ClanRole? pPowerUpType)
    {
        flightName = pFlightName;
        useLeftHand = pUseLeftHand;
        powerUpType = pPowerUpType;
    }
}
