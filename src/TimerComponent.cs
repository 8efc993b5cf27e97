/// <summary>
/// Component of a game entity's timer: how long its thrust takes to reach full force, how far it
/// has got and when it started pushing.
/// </summary>
internal interface TimerComponent
{
	float GetAccelerationDelay();
	float accelerationPercent { get; set; }
	float startApplyForceTime { get; set; }
}
