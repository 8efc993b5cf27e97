using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Answers with the CPU curve of the robot shop.
/// </summary>
internal interface IPhotonRequest3 : IServiceRequest, IAnswerOnComplete<CurveData>, ITask
{
}
