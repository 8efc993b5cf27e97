/*
 * A node with an id that carries a MovementData2 part and a BodyData part.
 */
using Svelto.ECS;

internal sealed class EntityNodeWithParts : NodeWithID
{
    public MovementData2 primaryPart;
    public BodyData secondaryPart;
}
