/// <summary>
/// What happened to a capture point or another slot of the game mode; sent over the network as a
/// byte.
/// </summary>
public enum CapturePointEventType : byte
{
	Spawned,
	Create,
	Reset,
	Owned,
	Released,
	CaptureStarted,
	CaptureStopped,
	CaptureContested,
	Captured,
	Undamaged,
	Damaged,
	BecomeContested,
	BecomeFriendly,
	MakeInteractive,
	RegisterWithSpawnPoint,
	CapturePointOccupied,
	CapturePointOccuppying,
	CapturePointNotOccupied,
	CapturePointUnderAttack,
	CracOccupied,
	Gameplay2
}
