/// <summary>
/// Descriptor of the movement parts (wheels, tracks, hovers, thrusters, rotors, legs and the
/// like): their cubes carry a movement implementor, and they are not activated.
/// </summary>
internal abstract class MovementItemDescriptor : NonActivableItemDescriptor
{
	protected MovementItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
