/*
 * Task-capable service request that answers with a list of CrateDefinition, plus a SkipCache call.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface FetchCratesService : IServiceRequest, IAnswerOnComplete<List<CrateDefinition>>, ITask, IAbstractTask
{
    void SkipCache();
}
