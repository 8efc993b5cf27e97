/*
 * A task-capable service request that answers with ProfileData2 and runs through Execute4.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

interface IUpdateRequest : IServiceRequest, IAnswerOnComplete<ProfileData2>, ITask, IAbstractTask
{
    void Execute4();
}
