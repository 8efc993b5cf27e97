/*
 * A service request parameterised by int that answers with an ItemDataResult and runs through
 * Execute2.
 */
using Svelto.ServiceLayer;

interface IIntRequest : IServiceRequest<int>, IAnswerOnComplete<ItemDataResult>, IServiceRequest
{
    void Execute2();
}
