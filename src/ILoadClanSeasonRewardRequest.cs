using Svelto.ServiceLayer;

/// <summary>
/// Loads the clan season reward of the named player.
/// </summary>
internal interface ILoadClanSeasonRewardRequest : IServiceRequest<string>, IAnswerOnComplete
{
}
