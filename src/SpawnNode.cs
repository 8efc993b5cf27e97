/*
 * Node that carries an entity's spawn BodyData along with its NodeWithID identity.
 */
using Svelto.ECS;

internal sealed class SpawnNode : NodeWithID
{
    public BodyData spawnData;
}
