using Svelto.ServiceLayer;

/// <summary>
/// Collects the clan season reward of the named player.
/// </summary>
internal interface ICollectSeasonRewardRequest : IServiceRequest<string>, IAnswerOnComplete<TimestampedEntry>
{
}
