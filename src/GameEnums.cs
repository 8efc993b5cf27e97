/// <summary>
/// Collects general game enums: friend invite status, mode availability and type, in-game stat ids,
/// curves, promotion results, shop items, weather and world switching. In FriendInviteStatus,
/// InviteReceived has the same value 0 as InviteSent, so the two compare equal and can't both be
/// switch cases.
/// </summary>
public enum FriendInviteStatus : byte
{
	InviteSent,
	InvitePending,
	Accepted,
	/// <summary>
	/// None is 3, not 0, so an unset FriendInviteStatus reads as InviteSent.
	/// </summary>
	None,
	// The friend list presenter names an invite the player sent this way.
	InviteReceived = InviteSent,
}

public enum GameModeAvailabilityState
{
	PlatoonLocked,
	CPUTooLowLocked,
	CPUTooHighLocked,
	PlayerLevelTooLow,
	Enabled,
	FeatureLocked,
	LockedForReadOnlyRobots,
}

public enum GameModeType
{
	Normal,
	SuddenDeath,
	Pit,
	TestMode,
	PraticeMode,
	TeamDeathmatch,
	EditMode,
}

public enum InGameStatId
{
	None,
	DestroyedCubes,
	DestroyedCubesInProtection,
	DestroyedCubesDefendingTheBase,
	Kill,
	KillAssist,
	HealCubes,
	HealAssist,
	DestroyedProtoniumCubes,
	BaseCaptureClassicMode,
	RobotDestroyed,
	Score,
	HealthPercentageBonusClassicMode,
	Points,
	CurrentKillStreak,
	BestKillStreak,
	CapturePointBattleArenaMode,
	EqualiserDestroyedBattleArenaMode,
	BattleArenaObjectives,
}

public enum InterpollationCurve
{
	InverseLinear,
	InverseSine,
	InverseSquare,
	SharpInverseSquare,
	Linear,
	Square,
	FastIncrease,
}

public enum PromotionResultCode
{
	Success,
	InvalidBundleId,
	InvalidPromotionId,
	Expired,
	NotStarted,
	AlreadyAwarded,
	Consumed,
	BundleIdAlreadyAwarded,
}

public enum ShopItemType
{
	Crate,
	Premium,
	Cube,
	PremiumForLife,
}

public enum WeatherType
{
	none,
	snow,
}

public enum WorldSwitchMode
{
	BuildMode,
	GarageMode,
	SimulationMP,
	SimulationSP,
}

/// <summary>
/// This enum has no access modifier, so it is internal to its assembly.
/// </summary>
enum typeUpdater
{
	Size,
	Alpha,
	MaxParticles,
}
