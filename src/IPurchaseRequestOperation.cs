using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Answers with the purchases that wait to be synchronised.
/// </summary>
internal interface IPurchaseRequestOperation : IServiceRequest, IAnswerOnComplete<FasterList<PurchaseRequestData>>
{
}
