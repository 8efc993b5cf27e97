using Svelto.ECS.Legacy;

/// <summary>
/// The shot events of a weapon and when it last fired: a shot is first ready to fire, then,
/// when the weapon takes it, going to be fired.
/// </summary>
internal interface Emitter
{
	Dispatcher<Emitter, int> shotIsReadyToFire { get; }

	Dispatcher<Emitter, int> shotIsGoingToBeFired { get; }

	float lastFireTime { get; set; }

	bool justFired { get; set; }
}
