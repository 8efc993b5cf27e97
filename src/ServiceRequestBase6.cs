using Svelto.ServiceLayer;

/// <summary>
/// Loads the file of a garage slot and answers with its number.
/// </summary>
interface ServiceRequestBase6 : IServiceRequest<SlotRequest>, IAnswerOnComplete<uint>
{
}
