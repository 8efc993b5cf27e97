/*
 * Entity descriptor for BalloonNode entities, built from whatever implementor objects the caller
 * passes.
 */
using Svelto.ECS;

internal sealed class GenericKkDescriptor : GenericEntityDescriptor<BalloonNode>
{
	public GenericKkDescriptor(params object[] implementors)
		: base(implementors)
	{
	}
}
