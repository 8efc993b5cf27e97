/*
 * Gives the rest of the game one static entry point for analytics: every method forwards its
 * arguments to a matching DeltaDNAHelper call and adds no logic, state or checks of its own. Where
 * a caller passes a typed value such as AnalyticsLaunchMode, ChannelType or a Loot crate enum, the
 * method turns it into its enum member name with ToString before forwarding, so the helper sees
 * plain strings. Several game-facing methods collapse onto one helper call that takes the event
 * name as a string, so battle results, early exits, clan events and league changes share code
 * paths.
 */
using UnityEngine;
using System.Collections.Generic;
using Svelto.DataStructures;

internal static class AnalyticsEvents
{
	/// <summary>
	/// The three values pass through unchanged, and nothing here records whether initialisation has
	/// happened, so later calls reach the helper either way.
	/// </summary>
	public static void InitialiseAnalytics(string userId, string environment, bool isDevelopment)
	{
		DeltaDNAHelper.InitialiseDeltaDNA(userId, environment, isDevelopment);
	}

	public static void SendFriendInviteAccepted()
	{
		// Makes the same helper call as SendEvent, with the event name fixed.
		DeltaDNAHelper.SendEvent(DeltaDNAEventName.friendInviteAccepted);
	}

	public static void SendFrameRate(string location, int frameRate, int sampleCount)
	{
		DeltaDNAHelper.SendFrameRate(location, frameRate, sampleCount);
	}

	public static void SendError(string error)
	{
		DeltaDNAHelper.SendError(error);
	}

	public static void SendSteamBundlePurchased(string bundleName, float price)
	{
		DeltaDNAHelper.SendSteamBundlePurchased(bundleName, price);
	}

	/// <summary>
	/// Both enums are sent as their member names, so renaming an enum member changes the string the
	/// helper receives.
	/// </summary>
	public static void SendGameStarted(AnalyticsLaunchMode launchMode, AnalyticsLoginType loginType, bool isFirstLaunch, string buildVersion, string platform)
	{
		DeltaDNAHelper.SendGameStartedEvent(launchMode.ToString(), loginType.ToString(), isFirstLaunch, buildVersion, platform);
	}

	public static void SendGameLoading(string loadingStage)
	{
		DeltaDNAHelper.SendGameLoadingEvent(loadingStage);
	}

	/// <summary>
	/// Only subscriptionType becomes its name; the other eight values keep their own types.
	/// </summary>
	public static void SendOnLoginPlayerData(int playerLevel, uint experience, long currency, int robotCount, int cubeCount, bool isPremium, int premiumDaysLeft, string clanName, AnalyticsPremiumSubscriptionType subscriptionType)
	{
		DeltaDNAHelper.SendOnLoginPlayerData(playerLevel, experience, currency, robotCount, cubeCount, isPremium, premiumDaysLeft, clanName, subscriptionType.ToString());
	}

	public static void SendOnLoggedInSettings(string language, string qualityLevel, bool fullScreen, bool vSync, bool invertY, int mouseSensitivity, bool musicEnabled, bool soundEnabled, bool chatEnabled, bool hintsEnabled, bool blockFriendInvites, string resolution, string controlType, int fieldOfView, int volume)
	{
		DeltaDNAHelper.SendOnLoggedInSettings(language, qualityLevel, fullScreen, vSync, invertY, mouseSensitivity, musicEnabled, soundEnabled, chatEnabled, hintsEnabled, blockFriendInvites, resolution, controlType, fieldOfView, volume);
	}

	/// <summary>
	/// Unlike most wrappers here, the enum value itself is passed on rather than its name.
	/// </summary>
	public static void SendEvent(DeltaDNAEventName eventName)
	{
		DeltaDNAHelper.SendEvent(eventName);
	}

	public static void SendLevelStarted(string gameMode, string mapName)
	{
		DeltaDNAHelper.SendLevelStarted(gameMode, mapName);
	}

	public static void SendLevelStarted(string gameMode, string mapName, uint tier, bool isRanked, string robotName, bool isCustomGame, int playerCount)
	{
		DeltaDNAHelper.SendLevelStarted(gameMode, mapName, tier, isRanked, robotName, isCustomGame, playerCount);
	}

	public static void SendLevelEnded(string gameMode, string mapName)
	{
		DeltaDNAHelper.SendLevelEnded(gameMode, mapName);
	}

	public static void SendLevelEnded(string gameMode, string mapName, string result, uint tier)
	{
		DeltaDNAHelper.SendLevelEnded(gameMode, mapName, result, tier);
	}

	/// <summary>
	/// Won, lost and draw differ only in the event name string given to SendBattleResult, which
	/// takes battleId before gameMode and mapName, unlike this method's parameter order.
	/// </summary>
	public static void SendBattleWon(string gameMode, string mapName, string battleId, Dictionary<string, uint> rewards)
	{
		DeltaDNAHelper.SendBattleResult(DeltaDNAEventName.battleWon.ToString(), battleId, gameMode, mapName, rewards);
	}

	public static void SendBattleLost(string gameMode, string mapName, string battleId, Dictionary<string, uint> rewards)
	{
		DeltaDNAHelper.SendBattleResult(DeltaDNAEventName.battleLost.ToString(), battleId, gameMode, mapName, rewards);
	}

	public static void SendBattleDraw(string gameMode, string mapName, string battleId, Dictionary<string, uint> rewards)
	{
		DeltaDNAHelper.SendBattleResult(DeltaDNAEventName.battleDraw.ToString(), battleId, gameMode, mapName, rewards);
	}

	/// <summary>
	/// Quit and left share SendLeftBattleBeforeEnd and are told apart only by the event name
	/// string.
	/// </summary>
	public static void SendBattleQuit(string gameMode, string mapName)
	{
		DeltaDNAHelper.SendLeftBattleBeforeEnd(DeltaDNAEventName.battleQuit.ToString(), gameMode, mapName);
	}

	public static void SendBattleLeft(string gameMode, string mapName)
	{
		DeltaDNAHelper.SendLeftBattleBeforeEnd(DeltaDNAEventName.battleLeft.ToString(), gameMode, mapName);
	}

	/// <summary>
	/// Disconnect events pass the enum value itself, not its name, to SendDisconnected.
	/// </summary>
	public static void SendDisconnectByGameServer(string gameMode, string mapName, string reason)
	{
		DeltaDNAHelper.SendDisconnected(DeltaDNAEventName.battleDisconnectByGameServer, gameMode, mapName, reason);
	}

	public static void SendDisconnectByClient(string gameMode, string mapName)
	{
		// The reason argument is null here; only the server-side variant carries one.
		DeltaDNAHelper.SendDisconnected(DeltaDNAEventName.battleDisconnectByClient, gameMode, mapName, null);
	}

	/// <summary>
	/// The caller picks the event name and any DeltaDNAEventName member is accepted and sent as its
	/// name, with no check that it is a clan event.
	/// </summary>
	public static void SendClanEvent(DeltaDNAEventName eventName, string clanName)
	{
		DeltaDNAHelper.SendClanEvent(eventName.ToString(), clanName);
	}

	public static void SendCrfCollectedEarnings(int earnings, int robotsSold)
	{
		DeltaDNAHelper.SendCRFCollectedEarnings(earnings, robotsSold);
	}

	public static void SendCrfRobotPurchased(uint price, int cubeCount, FasterList<ItemCategory> movementCategories, FasterList<ItemCategory> weaponCategories)
	{
		DeltaDNAHelper.SendCRFRobotPurchased(price, cubeCount, movementCategories, weaponCategories);
	}

	public static void SendCubesRecycled(long amount, uint cubeId)
	{
		DeltaDNAHelper.SendCubesRecycled(amount, cubeId);
	}

	public static void SendCubesForged(long cost, uint cubeId)
	{
		DeltaDNAHelper.SendCubesForged(cost, cubeId);
	}

	public static void SendRobotUploaded(uint price, FasterList<ItemCategory> movementCategories, FasterList<ItemCategory> weaponCategories)
	{
		DeltaDNAHelper.SendRobotUploaded(price, movementCategories, weaponCategories);
	}

	public static void SendRobotControlsChanged(string controlType, bool verticalStrafing, bool toggleZoom, bool invertY)
	{
		DeltaDNAHelper.SendRobotControlsChanged(controlType, verticalStrafing, toggleZoom, invertY);
	}

	/// <summary>
	/// The channel goes as its enum member name, and only the message length is passed, never the
	/// text.
	/// </summary>
	public static void SendChatSent(ChannelType channelType, int messageLength)
	{
		DeltaDNAHelper.SendChatSent(channelType.ToString(), messageLength);
	}

	public static void SendChatJoined(ChannelType channelType)
	{
		DeltaDNAHelper.SendChatJoined(channelType.ToString());
	}

	public static void SendControlsChanged(int controlType)
	{
		DeltaDNAHelper.SendControlsChanged(controlType);
	}

	public static void SendSettingsChanged(float musicVolume, float effectsVolume, float masterVolume, float mouseSensitivity, float fieldOfView, string qualityLevel)
	{
		DeltaDNAHelper.SendSettingsChanged(musicVolume, effectsVolume, masterVolume, mouseSensitivity, fieldOfView, qualityLevel);
	}

	public static void SendCollectedSeasonReward(int rewardAmount)
	{
		DeltaDNAHelper.SendCollectedSeasonReward(rewardAmount);
	}

	/// <summary>
	/// As with clan events, whatever member the caller gives is sent as a string; the two star
	/// counts pass unchanged.
	/// </summary>
	public static void SendLeagueStarsChange(DeltaDNAEventName eventName, uint previousStars, uint currentStars)
	{
		DeltaDNAHelper.SendLeagueStarsChange(eventName.ToString(), previousStars, currentStars);
	}

	public static void SendLevelUp(int level)
	{
		DeltaDNAHelper.SendLevelUp(level);
	}

	/// <summary>
	/// Source and category go as enum names; count, value and premium flag pass through.
	/// </summary>
	public static void SendCrateCollected(Loot.CrateSource source, Loot.CrateCategory category, int crateCount, long value, bool isPremium)
	{
		DeltaDNAHelper.SendCrateCollected(source.ToString(), category.ToString(), crateCount, value, isPremium);
	}

	public static void SendPromoCodeActivated(string promoCode, float value, string reward)
	{
		DeltaDNAHelper.SendPromoCodeActivated(promoCode, value, reward);
	}
}
