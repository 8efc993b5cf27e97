/*
 * Node that carries an entity's effects settings along with its NodeWithID identity.
 */
using Svelto.ECS;
using Svelto.ES.Legacy;

internal sealed class PlacementNode : NodeWithID
{
    public IEffectsSettings effectsSettings;
}
