using Svelto.ServiceLayer;

/// <summary>
/// Buys the garage slot that an id names.
/// </summary>
internal interface IPhotonRequest8 : IServiceRequest<int>, IAnswerOnComplete
{
}
