/*
 * Task-backed service request answering with weapon stats keyed by int, cache clearable.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

interface IStatsRequest : IServiceRequest, IAnswerOnComplete<IDictionary<int, WeaponStatsData>>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    void ClearCache();
}
