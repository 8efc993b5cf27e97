/*
 * A service request that answers with an EntityKey and runs through Execute3.
 */
using Svelto.ServiceLayer;

interface IProfileRequest : IServiceRequest, IAnswerOnComplete<EntityKey>
{
    void Execute3();
}
