/*
 * Entity node with an ID that exposes one float accessor to engines.
 */
using NewH;
using Svelto.ECS;

internal sealed class ConfigurableNode : NodeWithID
{
	public IFloatAccessor adkData;
}
