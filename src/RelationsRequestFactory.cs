/*
 * Request factory that keeps every ServiceRelations2 relation and then adds four more, three of
 * them for keys the base already maps.
 */
using UnityEngine;

sealed class RelationsRequestFactory : ServiceRelations2
{
    public RelationsRequestFactory()
    {
        AddRelation<CubeTypesRequest, GetCubeTypesRequest>();
        AddRelation<IStatsRequest, WeaponStatsRequest2>();
        AddRelation<IUpdateRequest, OperationResultRequest>();
        AddRelation<HealthSettingsRequest, AutoRegenHealthSettingsRequest>();
    }
}
