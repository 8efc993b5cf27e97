using Svelto.ServiceLayer;

/// <summary>
/// Reports the given player's robot for abuse.
/// </summary>
internal interface DevAddReportToItem : IServiceRequest<PlayerInfo>, IAnswerOnComplete
{
}
