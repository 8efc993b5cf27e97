using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the public chat channels.
/// </summary>
internal interface IMiscRequest : IServiceRequest, IAnswerOnComplete<IEnumerable<PlatoonInfo>>
{
}
