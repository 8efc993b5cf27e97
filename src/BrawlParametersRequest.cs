/*
 * Service request and task answering with brawl request results, with an explicit completion call.
 */
using Services.Web.Photon;
using Svelto.ServiceLayer;

interface BrawlParametersRequest : IServiceRequest, IAnswerOnComplete<GetBrawlRequestResult>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    void Complete();
}
