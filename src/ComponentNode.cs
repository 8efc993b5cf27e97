/*
 * Entity node pairing a float source component with an item-holder config.
 */
using Svelto.ECS;

internal sealed class ComponentNode : NodeWithID
{
    public IFloatSource Component;
    public IItemHolder Config;
}
