using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's previous battle.
/// </summary>
interface PreviousBattleRequest : IServiceRequest<string>, IAnswerOnComplete<SocialServiceLayer.Photon.GetNewPreviousBattleRequestData>
{
}
