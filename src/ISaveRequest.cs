/*
 * A task-capable service request that answers with ClanDataAnswer and has a settable completion
 * flag.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

interface ISaveRequest : IServiceRequest, IAnswerOnComplete<ClanDataAnswer>, ITask, IAbstractTask
{
    bool IsSaveComplete();
    void SetSaveComplete(bool complete);
}
