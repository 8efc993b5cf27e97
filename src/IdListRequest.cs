using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Answers with a list of ids.
/// </summary>
internal interface IdListRequest : IServiceRequest, IAnswerOnComplete<List<int>>, ITask
{
}
