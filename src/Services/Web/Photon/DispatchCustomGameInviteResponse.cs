/*
 * Outcomes of sending a custom game invite; UserInvited is the one success, and it sits at
 * implicit value 4, not 0, among ten other outcomes.
 */
namespace Services.Web.Photon
{
    public enum DispatchCustomGameInviteResponse
    {
        UserIsNotInSession,
        UserIsNotSessionLeader,
        InviteeHasAlreadyBeenInvited,
        UserIsNotOnline,
        UserInvited,
        ErrorDispatchingMessage,
        InviteeIsInAnotherCustomGame,
        InviteeIsAlreadyInvitedToAnotherCustomGame,
        UserDoesNotExist,
        UserOnlyAcceptsInvitesFromFriendsAndClanmates,
        UserBlockedYou,
    }
}
