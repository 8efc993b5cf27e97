using Svelto.ECS;

/// <summary>
/// Node of an item whose effect renderer is skinned by bones: the renderer, and the bones with
/// the slot of the bone texture that they are written to.
/// </summary>
internal sealed class ItemNode : NodeWithID
{
    public IVfxRenderer Info;
    public ItemState State;
}
