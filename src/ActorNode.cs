/*
 * Entity node that pairs an actor with its team component view.
 */
using Svelto.ECS;

internal sealed class ActorNode : NodeWithID
{
	public ActorBase Actor;

	public TeamComponent View;
}
