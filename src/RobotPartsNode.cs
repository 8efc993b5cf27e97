/*
 * Groups six public fields on a NodeWithID subclass, with no logic of its own.
 */
using Svelto.ECS;

internal sealed class RobotPartsNode : NodeWithID
{
	public MovementData2 Stats;

	public IAudioOwner Visual;

	public IInputSource Input;

	public EngineSoundParams EngineSound;

	public IStringValue Sounds;

	public IPersistable Decoration;
}
