using Svelto.ServiceLayer;

/// <summary>
/// Empties the robot shop item that an id names.
/// </summary>
internal interface IOperationRequest4 : IServiceRequest<int>, IAnswerOnComplete
{
}
