/*
 * Task-backed service request answering with a read-only cube-type-to-definition map, cache
 * resettable.
 */
using Svelto.DataStructures;
using Svelto.ServiceLayer;

interface CubeTypesRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    void ResetCache();
}
