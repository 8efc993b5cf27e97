/*
 * Entity node grouping one machine's input, position, movement, stun, audio, body and
 * functional-state components under one ID.
 */
using Svelto.ECS;
using Simulation.Hardware;
using Simulation;

internal sealed class MachineNode6 : NodeWithID
{
	public AnalogInputSource Body;

	public PositionComponent Controls;

	public MovementData2 Power;

	public IMachineStunComponent StunState;

	public IAudioOwner Damage;

	public BodyData Owner;

	public IMachineFunctionalComponent FunctionalState;
}
