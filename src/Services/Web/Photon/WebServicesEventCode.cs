/*
 * Event codes with explicit byte values, so each must fit 0 to 255; values 4 to 6 are unassigned,
 * and the custom game events run from 9 to 14.
 */
namespace Services.Web.Photon
{
    public enum WebServicesEventCode : byte
    {
        DuplicateLogin = 0,
        DevMessage = 1,
        NewSessionId = 2,
        MaintenanceMode = 3,
        Banned = 7,
        BrawlChanged = 8,
        CustomGameInvitationEvent = 9,
        CustomGameRefreshNeeded = 10,
        CustomGameConfigChanged = 11,
        CustomGameLeaderChanged = 12,
        CustomGameKickedFromSession = 13,
        CustomGameDeclinedInvitation = 14,
    }
}
