using Svelto.ServiceLayer;
using System.Collections.Generic;

/// <summary>
/// Answers with a list of ids.
/// </summary>
internal interface IdListRequest : IServiceRequest, IAnswerOnComplete<List<int>>
{
}
