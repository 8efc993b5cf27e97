/// <summary>
/// Component of a player's current weapon: the item it is and its buff stack.
/// </summary>
internal interface WeaponRuntimeData : IBuffStackComponent
{
    ItemDescriptor itemDescriptor { get; }
}
