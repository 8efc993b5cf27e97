using Svelto.ServiceLayer;

/// <summary>
/// Asks whether a clan name is free.
/// </summary>
internal interface IRequestTag : IServiceRequest<string>, IAnswerOnComplete<bool>
{
}
