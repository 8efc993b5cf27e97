using Svelto.ServiceLayer;

/// <summary>
/// Takes a robot out of the shop's featured list, by its id.
/// </summary>
interface UnfeaturedItemState : IServiceRequest<int>, IAnswerOnComplete
{
}
