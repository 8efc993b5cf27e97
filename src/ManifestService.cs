/*
 * Service request answering with a JSON byte array list, plus a completion call.
 */
using Svelto.ServiceLayer;

interface ManifestService : IServiceRequest, IAnswerOnComplete<JsonByteArrayList>
{
    void Complete();
}
