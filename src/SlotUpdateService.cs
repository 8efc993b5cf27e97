using Svelto.ServiceLayer;

/// <summary>
/// Stores the generation of a garage slot and answers with the stored value.
/// </summary>
interface SlotUpdateService : IServiceRequest<SlotReference>, IAnswerOnComplete<uint>
{
}
