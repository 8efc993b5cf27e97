// The start's part of the hub for the ways into a battle: the objects and components that the
// play screen, the battle countdown and the switch to a battle look up.
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// The hub's views of the ways into a battle: the button that opens the play screen, the play
	/// screen's dialogue with a button a mode, the character whose pose the switch to a battle saves,
	/// and the prefabs of a multiplayer battle's loading screen, which the holder registers.
	/// </summary>
	static void BuildBattleViews(GameObject gui)
	{
		Add("Play", gui, typeof(Mothership.UICommandExecuteListener), typeof(ButtonTypeBroadcaster), typeof(BoxCollider))
			.GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.ExecuteCommandOnClick;

		GameObject playScreen = Add("PlayScreen", gui, typeof(Mothership.EnterPlanetDialogue));
		playScreen.SetActive(false);
		GameObject teamDeathmatch = Add("TeamDeathmatch", playScreen, typeof(UIButton), typeof(BoxCollider), typeof(Mothership.TeamDeathMatchButton));
		Fill(teamDeathmatch.GetComponent<Mothership.TeamDeathMatchButton>(),
			"lockGameObject", Add("Locked", teamDeathmatch),
			"unlockedGameObject", Add("Unlocked", teamDeathmatch),
			"lockInfoLabel", Add("LockInfo", teamDeathmatch, typeof(UILabel)).GetComponent<UILabel>());
		teamDeathmatch.transform.Find("Locked").gameObject.SetActive(false);
		Fill(playScreen.GetComponent<Mothership.EnterPlanetDialogue>(),
			"normalModeButton", Add("Normal", playScreen, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>(),
			"rankedModeButton", Add("Ranked", playScreen, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>(),
			"teamDeathMatchButton", teamDeathmatch.GetComponent<UIButton>(),
			"customGamesButton", Add("CustomGames", playScreen, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>());

		// The brawl details' buttons, wired to the view as the scene wires them.
		BrawlDetailsView brawlDetails = gui.GetComponentInChildren<BrawlDetailsView>(true);
		On(brawlDetails.playButton.GetComponent<UIButton>().onClick, brawlDetails, "OnPlayButtonClicked");
		On(brawlDetails.backButton.GetComponent<UIButton>().onClick, brawlDetails, "OnBackButtonClicked");

		Add("Character", gui, typeof(CharacterMotorEx));

		GameObject container = Resources.Load<GameObject>(StringLookup.Lookup(1458771517));
		GameObject battleLoading = Resources.Load<GameObject>(StringLookup.Lookup(1458771491));
		Fill(battleLoading.AddComponent<MultiplayerLoadingScreen>(),
			"sceneNameLabel", Add("Map", battleLoading, typeof(UILabel)).GetComponent<UILabel>(),
			"gameModeLabel", Add("Mode", battleLoading, typeof(UILabel)).GetComponent<UILabel>());
		Add("Players", battleLoading, typeof(Battle.LobbyPlayerListView));
		Add("BattlePrefabs", gui, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = new[] { container, battleLoading };
	}

	/// <summary>
	/// The battle's social panel, as the hub's: the chat window, which the chat's factory wires,
	/// with its channel filter, input, history and channel tag.
	/// </summary>
	static void BuildBattleChat(GameObject social)
	{
		GameObject chat = Add("Chat", social, typeof(GuiElementFactoryBinder));
		chat.GetComponent<GuiElementFactoryBinder>().factoryType = typeof(SceneCompositionRoot);
		GameObject chatWindow = Add("ChatWindow", chat, typeof(ChatView));
		Fill(chatWindow.GetComponent<ChatView>(), "window", chatWindow.AddComponent<UIWidget>());
		GameObject filter = Add("Filter", chatWindow, typeof(ChatFilterView));
		Fill(filter.GetComponent<ChatFilterView>(),
			"popupList", Add("Channels", filter, typeof(UIPopupList)).GetComponent<UIPopupList>(),
			"popupListLabel", Add("Channel", filter, typeof(UILabel)).GetComponent<UILabel>());
		GameObject chatInput = Add("Input", chatWindow, typeof(ChatInputView));
		GameObject placeholder = Add("Placeholder", chatInput, typeof(ChatInputView.Placeholder));
		Fill(placeholder.GetComponent<ChatInputView.Placeholder>(), "placeholder", placeholder.AddComponent<UILabel>());
		Fill(chatInput.GetComponent<ChatInputView>(),
			"input", Add("Text", chatInput, typeof(UIInput)).GetComponent<UIInput>(),
			"placeholder", placeholder.GetComponent<ChatInputView.Placeholder>());
		Add("History", chatWindow, typeof(BetterUITextList), typeof(ChatHistoryView));
		Add("Tag", chatWindow, typeof(UILabel), typeof(ChatChannelTagView));
	}
}
