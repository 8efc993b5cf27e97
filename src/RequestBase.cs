using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// The request that saves the set of cube types the player has not seen yet.
/// </summary>
internal interface RequestBase : IServiceRequest<HashSet<uint>>
{
}
