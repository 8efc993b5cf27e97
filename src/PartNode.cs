/// <summary>
/// Entity node pairing a part's view with its movement data.
/// </summary>
sealed class PartNode : Svelto.ECS.NodeWithID
{
	public ActorBase partView;

	public MovementData2 partData;

	public PartNode()
	{
	}
}
