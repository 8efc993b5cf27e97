/*
 * Byte-backed operation codes numbered 14 to 19 rather than from zero, so a cast to byte yields
 * these exact values.
 */
namespace SinglePlayerServiceLayer.Photon
{
    public enum SinglePlayerOperationCode : byte
    {
        LoadTdmAiRobots = 14,
        SaveTdmGameAwards = 15,
        SavePlayerLeftGameAwards = 16,
        SaveSeasonXPAwards = 17,
        StartEacValidation = 18,
        FinishEacValidation = 19
    }
}
