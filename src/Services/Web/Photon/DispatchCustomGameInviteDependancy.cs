/*
 * Immutable invite data: the invitee, and whether they join team A (true) or the other team.
 */
namespace Services.Web.Photon
{
    public class DispatchCustomGameInviteDependancy
    {
        public readonly string Invitee;
        public readonly bool IsTeamA;

        public DispatchCustomGameInviteDependancy(string invitee, bool isTeamA)
        {
            Invitee = invitee;
            IsTeamA = isTeamA;
        }
    }
}
