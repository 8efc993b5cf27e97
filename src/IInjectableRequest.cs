using Svelto.ServiceLayer;

/// <summary>
/// Opens the crate that an id names.
/// </summary>
internal interface IInjectableRequest : IServiceRequest<int>, IAnswerOnComplete
{
}
