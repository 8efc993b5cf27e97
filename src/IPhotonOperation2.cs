using Svelto.ServiceLayer;

/// <summary>
/// Updates a profile with the names that it is given.
/// </summary>
internal interface IPhotonOperation2 : IServiceRequest<NameTriple>, IAnswerOnComplete
{
}
