using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Removes the named friend; answers with the friend list.
/// </summary>
internal interface FriendsByNameRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
