/*
 * Registers three request relations at construction: two name a third type argument, and one names
 * only a request pair.
 */
using Svelto.ServiceLayer;

internal sealed class ServiceRelationFactory : ServiceRequestFactory, SeasonRequestFactory
{
    public ServiceRelationFactory()
    {
        AddRelation<ITask2, UploadSaveDataRequest, GameModeSnapshot>();
        AddRelation<ApplySeasonXpRequest, SaveSeasonXpRequest, ServiceRelation>();
        AddRelation<SinglePlayerLoadRequest, LoadPlayersRequest>();
    }
}
