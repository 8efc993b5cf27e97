using Svelto.ServiceLayer;

/// <summary>
/// Synchronises the inventory after a purchase.
/// </summary>
internal interface IPurchaseOperation : IServiceRequest, IAnswerOnComplete
{
}
