/// <summary>
/// Descriptor of the modules (shield, radar, teleport, EMP and the like): their cubes carry a
/// module implementor, and the player activates them.
/// </summary>
internal abstract class ModuleItemDescriptor : ItemDescriptor
{
	protected ModuleItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}

	public override bool isActivable
	{
		get { return true; }
	}
}
