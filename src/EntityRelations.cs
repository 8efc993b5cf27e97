/// <summary>
/// At construction, registers four request-type pairs with the base relation table, each pair
/// linking one request type to a second one.
/// </summary>
internal sealed class EntityRelations : ServiceRelations2
{
	public EntityRelations()
	{
		base.AddRelation<HealthSettingsRequest, AutoRegenHealthSettingsRequest>();
		base.AddRelation<LoadLayoutRequest, FlaggedOperationRequest>();
		base.AddRelation<CubeTypesRequest, CubeTypeLoadRequest>();
		base.AddRelation<IUpdateRequest, FetchHfRequest>();
	}
}
