using Svelto.ServiceLayer;
using System.Collections.Generic;

/// <summary>
/// Loads the chat channels that the player is in.
/// </summary>
internal interface IListEntriesRequest : IServiceRequest, IAnswerOnComplete<IEnumerable<PlatoonInfo>>
{
}
