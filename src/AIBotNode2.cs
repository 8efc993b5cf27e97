/*
 * Entity node pairing a bot name component with an alignment rectifier listener.
 */
using Simulation.SinglePlayer.AlignmentRectifier;
using Svelto.ECS;

internal sealed class AIBotNode2 : NodeWithID
{
	public IAIBotNameComponent nameComponent;

	public IAlignmentRectifierListener alignmentRectifierListener;
}
