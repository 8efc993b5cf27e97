/*
 * Task-capable service request that answers with a ValueCurve, plus an Execute14 call.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IAsyncTaskRequest : IServiceRequest, IAnswerOnComplete<ValueCurve>, ITask, IAbstractTask
{
    void Execute14();
}
