using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Service request that takes cube counts keyed by cube type id and answers with the slots.
/// </summary>
internal interface CubeSyncRequest : IServiceRequest<Dictionary<uint, uint>>, IAnswerOnComplete<PlayerSlotMapping>
{
}
