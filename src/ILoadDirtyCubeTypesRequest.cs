using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Answers with the set of cube types changed since the last save.
/// </summary>
internal interface ILoadDirtyCubeTypesRequest : IServiceRequest, IAnswerOnComplete<HashSet<uint>>
{
}
