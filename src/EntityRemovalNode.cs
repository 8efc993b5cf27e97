/*
 * Entity node carrying a single IRemoveEntityComponent reference.
 */
using Svelto.ECS;

sealed class EntityRemovalNode : NodeWithID
{
    public IRemoveEntityComponent EntityRemover;
}
