using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Applies the damage that an enemy shield dealt to a player, as the server relays it: every cube
/// of the batch belongs to that player, who is also named as its source, since the shield has no
/// player behind it in the message.
/// </summary>
internal sealed class PlayerTargetCommand : IDispatchableCommandWithDependency
{
	[Inject]
	public ShotResolver Resolver { private get; set; }

	private EffectBatch _data;

	public IDispatchableCommand Inject(object a)
	{
		_data = a as EffectBatch;
		return this;
	}

	public void Execute()
	{
		Resolver.ResolveShots(_data.Segments, _data.PlayerId, _data.Value, Simulation.Hardware.Weapons.TargetType.Player);
	}
}
