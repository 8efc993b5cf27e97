/*
 * Task-capable service request that is injected with a list of names and a list of URLs.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface ImageLoadRequest : IServiceRequest, ITask, IAbstractTask
{
    void Inject(List<string> names, List<string> urls);
}
