/*
 * Outcomes of retrieving a custom game session, including the case where the user is in none.
 */
namespace Services.Web.Photon
{
    public enum CustomGameSessionRetrieveResponse
    {
        UserNotInAnySession,
        SessionRetrieved,
        PlayerIsInvitedOnly,
        ErrorRetrievingSession,
    }
}
