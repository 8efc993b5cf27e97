using Simulation.SinglePlayer;
using Svelto.ECS.Legacy;

/// <summary>
/// Tells an AI bot's listeners that its weapon is about to fire.
/// </summary>
public sealed class AIWeaponShootingFeedbackComponent : IAIWeaponShootingFeedbackComponent
{
	readonly Dispatcher<AIWeaponShootingFeedbackComponent, int> _shotIsGoingToBeFired;

	public AIWeaponShootingFeedbackComponent()
	{
		_shotIsGoingToBeFired = new Dispatcher<AIWeaponShootingFeedbackComponent, int>(this);
	}

	public Dispatcher<AIWeaponShootingFeedbackComponent, int> shotIsGoingToBeFired
	{
		get { return _shotIsGoingToBeFired; }
	}
}
