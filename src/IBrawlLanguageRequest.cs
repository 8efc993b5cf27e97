/*
 * A task-capable service request parameterised by string that answers with
 * BrawlOverrideLanguageStrings, plus Execute6.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

interface IBrawlLanguageRequest : IServiceRequest<string>, IAnswerOnComplete<Services.Web.BrawlOverrideLanguageStrings>, ITask, IServiceRequest, IAbstractTask
{
    void Execute6();
}
