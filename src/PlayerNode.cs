/*
 * ECS node with an id that exposes one IDualFloatControl.
 */
using Svelto.ECS;

internal sealed class PlayerNode : NodeWithID
{
    public IDualFloatControl Data;
}
