using Svelto.ServiceLayer;

/// <summary>
/// Leaves the current room.
/// </summary>
internal interface IPhotonRequest : IServiceRequest, IAnswerOnComplete
{
}
