/*
 * Gathers one unit's body, movement, targeting, shooting, health, engine sound, stats and stun
 * state fields on an id-bearing node.
 */
using Simulation;
using Svelto.ECS;

internal sealed class UnitNode : NodeWithID
{
	public UnitNode()
	{
	}

	public BodyData Body;

	public MovementData2 Movement;

	public IFlagSet Targeting;

	public AnalogInputSource Shooting;

	public HealthData Health;

	public EngineSoundParams EngineSound;

	public IInputSource Stats;

	public IMachineStunComponent StunState;
}
