/// <summary>
/// Describes a movement part whose entity is built apart from its holder's, because it moves only
/// under conditions of its own: wings and rudders, whose entity is the aerofoil's.
/// </summary>
internal abstract class ConditionalMovementDescriptor : MovementItemDescriptor
{
    public ConditionalMovementDescriptor(ItemCategory cat, ItemSize size) : base(cat, size)
    {
    }
}
