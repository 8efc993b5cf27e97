using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Invites a player to a team of the custom game.
/// </summary>
internal interface DispatchInviteRequest : IServiceRequest<DispatchCustomGameInviteDependancy>, IAnswerOnComplete<DispatchCustomGameInviteResponse>
{
}
