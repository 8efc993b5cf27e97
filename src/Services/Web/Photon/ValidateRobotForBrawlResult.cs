/*
 * Result of checking a robot for brawl play; CanPlayBrawl at 0 passes, the others name a refusal
 * reason or server error.
 */
namespace Services.Web.Photon
{
    public enum ValidateRobotForBrawlResult
    {
        CanPlayBrawl,
        BrawlModeLocked,
        CPUTooHigh,
        CPUTooLow,
        CubeIDNotAllowed,
        CubeTypeNotAllowed,
        PhotonServerErrorOccured,
    }
}
