using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the names of the player's friends.
/// </summary>
internal interface FriendListRequest4 : IServiceRequest, IAnswerOnComplete<HashSet<string>>
{
}
