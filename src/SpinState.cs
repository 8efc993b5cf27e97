/// <summary>
/// The spin of a group of spinning guns on one machine: how many of them are enabled, how far the
/// barrels have spun up (0 to 1), whether the group is firing, the time since its last shot and how
/// long it holds its spin after that. Its engines change it in place.
/// </summary>
internal sealed class SpinState
{
	public int enabledCount;
	public float spinProgress;
	public bool isFiring;
	public float timeSinceShot;
	public float holdTime;
}
