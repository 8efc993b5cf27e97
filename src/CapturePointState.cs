/// <summary>
/// The state of a capture point or target as the local player sees it.
/// </summary>
public enum CapturePointState
{
	None,
	Neutral,
	Owned,
	AllyCapturing,
	EnemyCapturing,
	RemoteControllableMissile,
	LineOfSightMissile
}
