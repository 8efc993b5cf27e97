using Svelto.ServiceLayer;

/// <summary>
/// Loads the data of the clan that a name gives.
/// </summary>
internal interface IClanInfoRequest : IServiceRequest<string>, IAnswerOnComplete<ClanDataAnswer>
{
}
