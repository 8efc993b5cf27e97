/*
 * Declares GUI enums for screen ids, party popup menu flags, screen types, text search fields and
 * top bar styles. Most of them use implicit numbering, so members keep their place by order.
 */
using System;

public enum GuiScreens
{
	InventoryScreen,
	CubeDepot,
	PrebuiltRobotScreen,
	PauseMenu,
	SettingsScreen,
	Garage,
	GenericPopUp,
	ControlsScreen,
	NewRobotOptionsScreen,
	TopBar,
	PlayScreen,
	BattleCountdown,
	/// <summary>
	/// Undefined sits at 12, in the middle of the list, so a default GuiScreens value is
	/// InventoryScreen, not Undefined.
	/// </summary>
	Undefined,
	NOLONGERUSED_BuyCrates,
	DailyPlayBonus,
	LevelRewards,
	Clan,
	Social,
	Chat,
	Info,
	RobotShop,
	UNUSED_LastBattleScore,
	EnterCodeScreen,
	CustomGameScreen,
	BattleStatsScreen,
	WelcomeScreen,
	LevelUpScreen,
	BuildMode,
	TestMode,
	NOLONGERUSED_PlayerStatsScreen,
	LeagueScreen,
	LeagueRewardsScreen,
	DebugScreen,
	NOLONGERUSED_LeagueBadgeRewardsScreen,
	PaintColorSelector,
	ManageLoadoutScreen,
	BundleAwardDialog,
	CrateScreen,
	ForgeScreen,
	RecyclerScreen,
	PromoCodeItemsAwardedScreen,
	MothershipTutorialScreen,
	SimulationTutorialScreen,
	AvatarSelection,
	Friends,
	WorldSwitchLoading,
	ClanSeasonRewardScreen,
	BattleExperienceScreen,
	BrawlDetails,
}

/// <summary>
/// Each member is a distinct power of two, so items combine: RemoveFromParty | LeaveParty is 6.
/// With no zero member, an empty set prints as 0.
/// </summary>
[Flags]
public enum PartyPopupMenuItems
{
	CancelPendingInvitation = 1,
	RemoveFromParty = 2,
	LeaveParty = 4,
	ChangeAvatar = 8,
}

public enum ScreenType
{
	Edit,
	MainMenu,
	Count,
}

public enum TextSearchField
{
	ALL,
	PLAYER,
	NAME,
}

public enum TopBarStyle
{
	Default,
	OffScreen,
	FullScreenInterface,
	TimerHidden,
	BuildMode,
	SameAsPrevious,
}
