/*
 * Entity node pairing a movement data reference with a body data reference.
 */
using Svelto.ECS;

internal sealed class ReferenceNode : NodeWithID
{
	public MovementData2 movement;
	public BodyData modelRef;
}
