using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the chat channels that the player is in.
/// </summary>
internal interface IListEntriesRequest : IServiceRequest, IAnswerOnComplete<IEnumerable<PlatoonInfo>>
{
}
