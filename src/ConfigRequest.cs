/*
 * Service request answering with a config answer, plus a completion call.
 */
using Svelto.ServiceLayer;

interface ConfigRequest : IServiceRequest, IAnswerOnComplete<ConfigAnswer>
{
    void Complete();
}
