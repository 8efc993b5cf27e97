/*
 * A task-capable service request parameterised by a nullable uint that answers with GameSetupData.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

interface IProfileRequestUint : IServiceRequest<uint?>, IAnswerOnComplete<GameSetupData>, ITask, IServiceRequest, IAbstractTask
{
    void Execute();
}
