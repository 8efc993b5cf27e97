/// <summary>
/// Descriptor of a weapon whose cubes are built as one shared weapon entity rather than one entity
/// each; like every weapon, the player activates it.
/// </summary>
internal abstract class SharedWeaponDescriptor : DefaultItemDescriptor
{
	protected SharedWeaponDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
