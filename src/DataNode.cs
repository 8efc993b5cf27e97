/*
 * A Svelto ECS node that groups a weapon config, an engine component and a spinning-speed holder
 * under one entity ID.
 */
using Svelto.ECS;

internal sealed class DataNode : NodeWithID
{
	public WeaponConfig Descriptor;

	public EngineComponent2 Payload;

	public ISpinningSpeedHolder Extras;
}
