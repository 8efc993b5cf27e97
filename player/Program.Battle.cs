// The start's part of the hub for the ways into a battle: the objects and components that the
// play screen, the battle countdown and the switch to a battle look up.
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// The hub's views of the ways into a battle: the button that opens the play screen, the play
	/// screen's dialogue with a button a mode, the character whose pose the switch to a battle saves,
	/// the info dialog, and the prefabs of a multiplayer battle's loading screen, which the holder
	/// registers.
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
		Mothership.EnterPlanetDialogue dialogue = playScreen.GetComponent<Mothership.EnterPlanetDialogue>();
		Fill(dialogue,
			"normalModeButton", Add("Normal", playScreen, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>(),
			"rankedModeButton", Add("Ranked", playScreen, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>(),
			"teamDeathMatchButton", teamDeathmatch.GetComponent<UIButton>(),
			"customGamesButton", Button("CustomGames", playScreen, dialogue, "OnCustomGamesClicked"));

		// The custom game screen: its options' grid, built from the tick box and slider templates,
		// and its buttons that start the game, leave it or close the screen. It is active when its
		// presenter builds the options into the grid, and hidden once the hub has woken.
		GameObject customGame = Add("CustomGame", gui, typeof(CustomGameScreen));
		CustomGameScreen customGameScreen = customGame.GetComponent<CustomGameScreen>();
		GameObject tickBox = Add("TickBoxTemplate", customGame, typeof(UIToggle), typeof(UIButton), typeof(Robocraft.GUI.GenericTickBoxComponentView), typeof(BoxCollider));
		Fill(tickBox.GetComponent<Robocraft.GUI.GenericTickBoxComponentView>(), "tickBox", tickBox.GetComponent<UIToggle>(), "button", tickBox.GetComponent<UIButton>());
		Add("Name", tickBox, typeof(UILabel), typeof(UILocalize));
		GameObject slider = Add("SliderTemplate", customGame, typeof(UISlider), typeof(Robocraft.GUI.GenericSliderComponentView));
		Fill(slider.GetComponent<Robocraft.GUI.GenericSliderComponentView>(), "slider", slider.GetComponent<UISlider>());
		Add("Name", slider, typeof(UILabel), typeof(UILocalize));
		GameObject labels = Add("Labels", slider, typeof(CustomGameOptionSliderLabels));
		GameObject value = Add("Value", labels, typeof(UILabel), typeof(Robocraft.GUI.GenericTextLabelComponentView));
		Fill(value.GetComponent<Robocraft.GUI.GenericTextLabelComponentView>(), "label", value.GetComponent<UILabel>());
		labels.GetComponent<CustomGameOptionSliderLabels>().ValueLabel = value.GetComponent<UILabel>();
		tickBox.SetActive(false);
		slider.SetActive(false);
		Fill(customGameScreen,
			"OptionsListGrid", Add("Options", customGame, typeof(UIGrid)).GetComponent<UIGrid>(),
			"ScrollView", customGame.AddComponent<UIScrollView>(),
			"TemplateOptionsTickBox", tickBox,
			"TemplateOptionsSlider", slider,
			"chatDecoration", Add("ChatDecoration", customGame));
		Button("StartCustomGame", customGame, customGameScreen, "OnStartClicked");
		Button("LeaveCustomGame", customGame, customGameScreen, "OnLeaveClicked");
		Button("CloseCustomGame", customGame, customGameScreen, "OnBackClicked");

		// The icon of a custom game team's slot, which the team's presenter builds by name: the party's
		// icon with its name, avatar and leader crown.
		EngineHost.RegisterAsset<GameObject>("PartyIcon_PrefabV3", icon =>
		{
			Fill(icon.AddComponent<Mothership.GUI.Party.PartyMemberIconView>(),
				"button", icon.AddComponent<UIWidget>(),
				"nameLabel", Add("Name", icon, typeof(UILabel)).GetComponent<UILabel>(),
				"avatar", Add("Avatar", icon, typeof(UITexture)).GetComponent<UITexture>(),
				"leaderCrown", Add("Leader", icon));
			icon.AddComponent<PartyIconView>();
			icon.AddComponent<CustomGameReceiveDropBehaviour>();
			icon.AddComponent<CustomGameProvideDragObjectBehaviour>();
		});

		// The brawl details' buttons, wired to the view as the scene wires them.
		BrawlDetailsView brawlDetails = gui.GetComponentInChildren<BrawlDetailsView>(true);
		On(brawlDetails.playButton.GetComponent<UIButton>().onClick, brawlDetails, "OnPlayButtonClicked");
		On(brawlDetails.backButton.GetComponent<UIButton>().onClick, brawlDetails, "OnBackButtonClicked");

		Add("Character", gui, typeof(CharacterMotorEx));
		// The info dialog that a refused way in shows.
		ErrorDialog(Add("InfoDialog", gui), typeof(GenericInfoDialogue));

		GameObject container = Resources.Load<GameObject>(StringLookup.Lookup(1458771517));
		GameObject battleLoading = Resources.Load<GameObject>(StringLookup.Lookup(1458771491));
		Fill(battleLoading.AddComponent<MultiplayerLoadingScreen>(),
			"sceneNameLabel", Add("Map", battleLoading, typeof(UILabel)).GetComponent<UILabel>(),
			"gameModeLabel", Add("Mode", battleLoading, typeof(UILabel)).GetComponent<UILabel>());
		Add("Players", battleLoading, typeof(Battle.LobbyPlayerListView));
		Add("BattlePrefabs", gui, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = new[] { container, battleLoading };
	}

	/// <summary>
	/// A social panel's chat (the hub's and the battle's): the chat window, which the chat's factory
	/// wires, with its channel filter, input, history and channel tag.
	/// </summary>
	static GameObject BuildChat(GameObject social)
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
		return chatWindow;
	}
}
