using Svelto.ServiceLayer;

/// <summary>
/// Empties the robot shop item that an id names.
/// </summary>
interface OperationRequestMarker : IServiceRequest<int>, IAnswerOnComplete
{
}
