/*
 * Byte-backed parameter keys numbered 0 to 14 without gaps; each value is unique, so casting to
 * byte gives a distinct key for every parameter.
 */
namespace SinglePlayerServiceLayer.Photon
{
    public enum SinglePlayerParameterCode : byte
    {
        Guid = 0,
        StaticData = 1,
        Text = 2,
        SessionId = 3,
        MachineModel = 4,
        RobotCPU = 5,
        RobotName = 6,
        Flag = 7,
        ExperienceValue = 8,
        MachineColors = 9,
        PlayerDependencyData = 10,
        TdmGameResult = 11,
        EacTokenString = 12,
        GameResult = 13,
        YourPlayerNewSeasonXPValues = 14
    }
}
