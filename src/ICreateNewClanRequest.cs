using Svelto.ServiceLayer;

/// <summary>
/// Creates a clan from the injected name, tag, type and emblem.
/// </summary>
internal interface ICreateNewClanRequest : IServiceRequest<ClanData>, IAnswerOnComplete, IServiceRequest
{
}
