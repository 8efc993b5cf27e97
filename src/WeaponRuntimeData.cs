/// <summary>
/// Component of a player's current weapon: the item it is.
/// </summary>
internal interface WeaponRuntimeData
{
    ItemDescriptor itemDescriptor { get; }
}
