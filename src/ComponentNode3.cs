/*
 * A Svelto ECS node that groups four component references under one entity ID.
 */
using Svelto.ECS;

internal sealed class ComponentNode3 : NodeWithID
{
	public BodyData Header;

	public AnalogInputSource Meta;

	public ComponentLayout Layout;

	public ComponentStyle Style;
}
