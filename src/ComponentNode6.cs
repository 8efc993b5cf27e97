using Svelto.ECS;

/// <summary>
/// Groups actor, motion and body data for one entity.
/// </summary>
internal sealed class ComponentNode6 : NodeWithID
{
	public ActorBase Actor;
	public ISpotProvider Motion;
	public BodyData Status;

	public ComponentNode6()
	{}
}
