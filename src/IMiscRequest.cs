using Svelto.ServiceLayer;
using System.Collections.Generic;

/// <summary>
/// Loads the public chat channels.
/// </summary>
internal interface IMiscRequest : IServiceRequest, IAnswerOnComplete<IEnumerable<PlatoonInfo>>
{
}
