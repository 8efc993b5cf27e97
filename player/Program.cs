// The start: a console program that does the engine's part and no more. It builds the first scene,
// the login screen, with the real components of src/ and the fields that the scene would fill,
// registers the scenes that the code loads by name, runs the frame loop and feeds the user's input
// to the engine from standard input, one action a line:
//   type OBJECT TEXT | click OBJECT | key KEYCODE [FRAMES held] | point X Y (the pointer) | wait FRAMES | screen
// OBJECT is an active object's name or path (Root/Child). `screen` prints the active objects and the
// text of their visible labels: the stand-in's plain rendering. The game's server addresses point at
// GAME_SERVER_HOST, or `--server HOST`; this machine (localhost) when neither is given. The game's
// servers' stand-in (stubs/GameServer) answers them there, and the client's connections, the
// battle server's among them, in process.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

internal static partial class Program
{
	static readonly Assembly Game = typeof(GenericLoadingScreen).Assembly;

	static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		int at = Array.IndexOf(args, "--server");
		if (at >= 0 && at + 1 < args.Length)
			server = args[at + 1];
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", string.IsNullOrEmpty(server) ? "localhost" : server);
		GameServer.Server gameServer = new GameServer.Server();
		ExitGames.Client.Photon.PhotonServer.Current = gameServer;
		UnityEngine.Networking.NetworkServer.Current = new GameServer.Battle();
		gameServer.ServeHttp(Environment.GetEnvironmentVariable("GAME_SERVER_HOST"));

		RegisterScenes();
		BuildLoginScene();

		BlockingCollection<string> input = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				input.Add(line);
			input.CompleteAdding();
		}) { IsBackground = true }.Start();

		int wait = 0;
		while (!EngineHost.QuitRequested)
		{
			EngineHost.RunFrame();
			Thread.Sleep(15);
			if (wait > 0)
			{
				wait--;
				continue;
			}
			string action;
			if (input.TryTake(out action))
				wait = Act(action.Trim());
			else if (input.IsCompleted)
				break;
		}
		return 0;
	}

	/// <summary>
	/// Runs one action of the user; answers the number of frames to run before the next one.
	/// </summary>
	static int Act(string action)
	{
		string[] words = action.Split(new[] { ' ' }, 3);
		try
		{
			switch (words[0])
			{
				case "":
					return 0;
				case "wait":
					return int.Parse(words[1]);
				case "screen":
					foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
						if (root.parent == null)
							Print(root, 0);
					return 0;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
					EngineHost.KeyDown(key);
					for (int frames = words.Length > 2 ? int.Parse(words[2]) : 1; frames > 0; frames--, Thread.Sleep(15))
						EngineHost.RunFrame();
					EngineHost.KeyUp(key);
					return 0;
				case "point":
					EngineHost.SetMousePosition(new Vector3(float.Parse(words[1]), float.Parse(words[2])));
					return 0;
				case "click":
					UICamera.Notify(Find(words[1]), "OnClick", null);
					return 0;
				case "submit":
				case "as":
					return ActSocial(words);
				case "type":
					Type(Find(words[1]), words.Length > 2 ? words[2] : string.Empty);
					return 0;
			}
			if (ActInMatch(words))
				return 0;
			Console.WriteLine("> unknown action: " + action);
		}
		catch (Exception e)
		{
			Console.WriteLine("> " + action + ": " + e.Message);
		}
		return 0;
	}

	static GameObject Find(string name)
	{
		GameObject found = name.Contains("[") ? FindNth(name) : GameObject.Find(name);
		if (found == null)
			throw new ArgumentException("no active object " + name);
		return found;
	}

	static void Print(Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		string line = new string(' ', depth * 2) + t.name;
		foreach (UILabel label in t.GetComponents<UILabel>())
			if (label.enabled && label.isVisible && !string.IsNullOrEmpty(label.text))
				line += ": \"" + label.text + "\"";
		line += Value(t);
		Console.WriteLine(line);
		foreach (Transform child in t)
			Print(child, depth + 1);
	}

	/// <summary>
	/// The scenes that the code loads by name: the hub's, SceneLoader.SceneName, which
	/// WorldSwitchController loads too on the way back from a battle. A battle's scene is named by its map: the test mode's, which
	/// the garage and the tutorial name, and those of WorldSwitchController's list, from which
	/// practice picks one and the lobby's stand-in names the others.
	/// </summary>
	internal static void RegisterScenes()
	{
		EngineHost.RegisterScene(SceneLoader.SceneName, BuildHubScene);
		EngineHost.RegisterScene(StringLookup.Lookup(1458756976), BuildBattleScene);
		foreach (int map in new[] { 1458828058, 1458771827, 1458771807, 1458771640, 1458771621, 1458771587 })
			EngineHost.RegisterScene(StringLookup.Lookup(map), BuildBattleScene);
		// The assets that the code loads by name: the chat's colours, and the cubes' prefabs, named
		// by the ids of the game servers' cube list (the cube's object, a box of one cell that knows
		// its cell, which a movement part, a weapon or a module marks as one).
		EngineHost.RegisterAsset<ChatColours>(StringLookup.Lookup(1458746855), colours => { });
		RegisterMovementAssets();
		RegisterModuleAssets();
		foreach (uint cube in new[] { GameServer.Catalog.Block, GameServer.Catalog.Wheel, GameServer.Catalog.Cloak, GameServer.Catalog.Energy, GameServer.Catalog.Radar, GameServer.Catalog.TeamBase, GameServer.Catalog.Equalizer, GameServer.Catalog.Hover, GameServer.Catalog.Thruster, GameServer.Catalog.Wing, GameServer.Catalog.Shield, GameServer.Catalog.Teleport, GameServer.Catalog.Rotor, GameServer.Catalog.Propeller, GameServer.Catalog.Track, GameServer.Catalog.Ski, GameServer.Catalog.Emp }.Concat(WeaponCubes.Keys).Concat(LegCubes))
			EngineHost.RegisterAsset<GameObject>(cube.ToString(), prefab =>
			{
				CubeInstance instance = prefab.AddComponent<CubeInstance>();
				instance.editorCube = Add("Cube", prefab, typeof(BoxCollider));
				instance.editorCube.GetComponent<BoxCollider>().size = Vector3.one * TargetGridMath.ScaleToWorld(1f, Simulation.Hardware.Weapons.TargetType.Player);
				instance.editorCube.AddComponent<CubeGridLocation>();
				if (cube == GameServer.Catalog.Wheel || cube == GameServer.Catalog.Ski)
					foreach (System.Type part in new[] { typeof(CubeInput), typeof(Simulation.Hardware.Movement.BaseMovementImplementor), typeof(Simulation.Hardware.Movement.MovementSpeedImplementor),
						typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Simulation.Hardware.Movement.Wheeled.Wheels.WheelComponentImplementor),
						typeof(Simulation.Hardware.Movement.Wheeled.Wheels.WheelSettingsImplementor), typeof(Simulation.Hardware.Movement.Wheeled.Wheels.WheelStateImplementor),
						cube == GameServer.Catalog.Ski ? typeof(Simulation.Hardware.Movement.Wheeled.Skis.SkiEntityDescriptorHolder) : typeof(Simulation.Hardware.Movement.Wheeled.Wheels.WheelEntityDescriptorHolder) })
						instance.editorCube.AddComponent(part);
				if (cube == GameServer.Catalog.Cloak || cube == GameServer.Catalog.Energy || cube == GameServer.Catalog.Radar)
				{
					// A module: its implementor with its item, and its holder.
					foreach (System.Type part in new[] { typeof(Simulation.Hardware.BaseModuleImplementor), typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor),
						cube == GameServer.Catalog.Cloak ? typeof(Simulation.Hardware.Modules.CloakModuleEntityDescriptorHolder) : cube == GameServer.Catalog.Energy ? typeof(Simulation.Hardware.Modules.PowerModuleEntityDescriptorHolder) : typeof(Simulation.Hardware.Modules.RadarModuleEntityDescriptorHolder) })
						instance.editorCube.AddComponent(part);
					instance.editorCube.GetComponent<Simulation.Hardware.BaseModuleImplementor>().category = cube == GameServer.Catalog.Cloak ? ItemCategory.CloakModule : cube == GameServer.Catalog.Energy ? ItemCategory.EnergyModule : ItemCategory.RadarModule;
					instance.editorCube.GetComponent<Simulation.Hardware.BaseModuleImplementor>().size = ItemSize.Medium;
					Simulation.Hardware.Modules.CloakModuleEntityDescriptorHolder cloak = instance.editorCube.GetComponent<Simulation.Hardware.Modules.CloakModuleEntityDescriptorHolder>();
					if (cloak != null)
					{
						cloak.materialOne = cloak.materialTwo = cloak.materialThree = new Material((Shader)null);
						cloak.cloakedObject = Add("Cloaked", instance.editorCube);
						cloak.visibleObject = Add("Visible", instance.editorCube);
					}
					if (cube == GameServer.Catalog.Radar)
					{
						// The radar's anchor with its animator, and its activation's effect, a blank prefab.
						Simulation.Hardware.Modules.RadarModuleImplementor radar = instance.editorCube.AddComponent<Simulation.Hardware.Modules.RadarModuleImplementor>();
						radar.anchor = Add("RadarAnchor", instance.editorCube, typeof(Animator)).transform;
						radar.animator = radar.anchor.GetComponent<Animator>();
						radar.activationVfx = radar.enemyActivationVfx = Add("RadarPulse", instance.editorCube);
						radar.activationVfx.SetActive(false);
					}
				}
				AddMovementParts(cube, instance.editorCube);
				AddModuleParts(cube, instance.editorCube);
				AddWeaponParts(cube, instance.editorCube);
				instance.simulationCube = instance.editorCube;
				instance.DisplayedMass = 1f;
				StructureCube(cube, prefab);
			});
	}

	/// <summary>
	/// The hub's scene: the root carrying the hub's context, MothershipContext, which composes the
	/// hub when it wakes, and the objects that the hub's code looks up or that its views bind.
	/// </summary>
	static void BuildHubScene()
	{
		GameObject root = new GameObject("Mothership");
		root.SetActive(false);
		root.AddComponent<MothershipContext>();

		// The props of the bays: the garage's, with its robot's name and bay number, and the shop's.
		GameObject props = Add("Props", root, typeof(Mothership.MothershipPropActivator));
		GameObject garageProp = Add("GarageProp", props);
		GameObject robotShopProp = Add("RobotShopProp", props);
		robotShopProp.SetActive(false);
		Fill(props.GetComponent<Mothership.MothershipPropActivator>(),
			"garageProp", garageProp,
			"robotShopProp", robotShopProp,
			"bayCentreFloor", Add("BayCentre", props).transform,
			"RobotNameLabels", new[] { Add("RobotName", garageProp, typeof(UILabel)).GetComponent<UILabel>() },
			"BayNumberLabels", new[] { Add("Bay", garageProp, typeof(UILabel)).GetComponent<UILabel>() });

		// The garage's row of robot slots, built from the slot template.
		GameObject gui = Add("GUI", root);
		GameObject garage = Add("Garage", gui, typeof(Mothership.GarageView));
		// The garage shows when the start enters its screen, which is then the current one.
		garage.SetActive(false);
		GameObject slot = Add("SlotTemplate", garage, typeof(Mothership.GarageSlot));
		slot.SetActive(false);
		Fill(slot.GetComponent<Mothership.GarageSlot>(),
			"buttonBroadcaster", Add("Button", slot, typeof(Mothership.SlotButtonBroadcaster), typeof(BoxCollider)).GetComponent<Mothership.SlotButtonBroadcaster>(),
			"toggleButtonBroadcaster", Add("NameToggle", slot, typeof(UIToggleButtonBroadcaster)).GetComponent<UIToggleButtonBroadcaster>(),
			"robotNameInput", Add("NameInput", slot, typeof(UIInput)).GetComponent<UIInput>(),
			"robotNameLabel", Add("Name", slot, typeof(UILabel)).GetComponent<UILabel>(),
			"thumbnail", Add("Thumbnail", slot, typeof(UITexture)).GetComponent<UITexture>(),
			"selectedHighlight", Add("Selected", slot));
		Fill(garage.GetComponent<Mothership.GarageView>(),
			"garageSlotPrefab", slot,
			"garageSlotParent", Add("Slots", garage).transform,
			"garageSlotPosition", Add("SlotPosition", garage).transform,
			"garageSlotWidthSpriteHelper", Add("SlotWidth", garage, typeof(UIWidget)).GetComponent<UIWidget>(),
			"arrowSprite", Add("Arrow", garage, typeof(UIWidget)).GetComponent<UIWidget>(),
			"leftArrow", Add("LeftArrow", garage, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>(),
			"rightArrow", Add("RightArrow", garage, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>(),
			"scrollBar", Add("ScrollBar", garage, typeof(UISlider)).GetComponent<UISlider>(),
			"newRobotOptionTransform", Add("NewRobot", garage).transform,
			"tutorialDialog", TutorialDialog(garage));

		// The top bars: the hub's and the build mode's, with its recycler and forge buttons.
		Add("TopBar", gui, typeof(Mothership.TopBar));
		GameObject buildTopBar = Add("TopBarBuildMode", gui, typeof(Mothership.TopBarBuildMode));
		Fill(buildTopBar.GetComponent<Mothership.TopBarBuildMode>(), "recyclerButton", Add("Recycler", buildTopBar), "forgeButton", Add("Forge", buildTopBar));

		// The play screen's brawl button: its name and image, and what it shows locked and unlocked.
		GameObject brawl = Add("BrawlButton", gui, typeof(BrawlButton), typeof(BoxCollider));
		Labels(brawl, "titleLabel");
		Images(brawl, "brawlImage");
		Fill(brawl.GetComponent<BrawlButton>(),
			"lockedGameObject", Add("Locked", brawl),
			"unlockedGameObject", Add("Unlocked", brawl),
			"lockMessage", Add("LockMessage", brawl),
			"lockMessageMegabot", Add("LockMessageMegabot", brawl));

		// The HUD's CPU gauge and speed.
		View("CpuGauge", gui, typeof(HUDCPUPowerGauge));
		View("Speed", gui, typeof(HUDSpeedView));

		// The camera that renders the garage's robot into its slot's thumbnail.
		View("Thumbnails", gui, typeof(ThumbnailCreator));

		// The prebuilt robot screen: its robot classes and the parts of each category.
		GameObject prebuilt = Add("PrebuiltRobot", gui, typeof(PrebuiltRobotView));
		PrebuiltRobotOptionView[] categories = new PrebuiltRobotOptionView[3];
		for (int i = 0; i < categories.Length; i++)
			categories[i] = Add("Category" + i, prebuilt, typeof(PrebuiltRobotOptionView)).GetComponent<PrebuiltRobotOptionView>();
		Fill(prebuilt.GetComponent<PrebuiltRobotView>(),
			"ClassContainer", Add("Classes", prebuilt, typeof(PrebuiltRobotOptionView)).GetComponent<PrebuiltRobotOptionView>(),
			"CategoriesContainer", categories);

		// The brawl's details screen.
		GameObject brawlDetails = Add("BrawlDetails", gui, typeof(BrawlDetailsView));
		Labels(brawlDetails, "titleLabel", "descriptionLabel", "rulesLabel");
		Images(brawlDetails, "smallMiddleImage", "mainBGImage");
		Buttons(brawlDetails, "backButton", "playButton");

		// The battle experience screen, its labels and its level bar.
		GameObject experience = Add("BattleExperience", gui, typeof(Mothership.GUI.BattleExperienceView));
		Labels(experience, "battleExperienceLabel", "partyBonusLabel", "masteryBonusLabel", "leagueBonusLabel", "premiumExperienceLabel", "totalLabel",
			"partyBonusCaptionLabel", "premiumExperienceCaptionLabel", "leagueBonusCaptionLabel", "masteryBonusCaptionLabel", "seasonExperienceLabel",
			"clanAverageExperienceLabel", "clanTotalExperienceLabel", "clanRobitsLabel");
		GameObject level = Add("Level", experience, typeof(Mothership.GUI.BattleExperienceLevelView));
		Fill(level.GetComponent<Mothership.GUI.BattleExperienceLevelView>(),
			"numberLabel", Add("Number", level, typeof(UILabel)).GetComponent<UILabel>(),
			"previousProgressBar", Add("Previous", level, typeof(UISprite)).GetComponent<UISprite>(),
			"progressBar", Add("Progress", level, typeof(UISprite)).GetComponent<UISprite>());

		// The clan season's reward screen.
		GameObject seasonReward = Add("ClanSeasonReward", gui, typeof(ClanSeasonRewardScreenView));
		Labels(seasonReward, "clanSeasonLabel", "clanNameLabel", "robitsLabel", "personalSeasonExperienceLabel", "averageSeasonExperienceLabel",
			"totalSeasonExperienceLabel");
		Buttons(seasonReward, "confirmButton");
		Images(seasonReward, "clanAvatar");
		seasonReward.SetActive(false);

		// The league screen and the garage's league widget: the player's league, stars and rating.
		foreach (Type leagueView in new[] { typeof(Mothership.LeagueScreen), typeof(Mothership.LeagueWidget) })
		{
			GameObject league = Add(leagueView.Name, gui, leagueView);
			Fill(league.GetComponent(leagueView),
				"panelStars", Add("Stars", league),
				"panelLeague", Add("Leagues", league),
				"panelWarningMessage", Add("Warning", league),
				"eloRatingValue", Add("Rating", league, typeof(UILabel)).GetComponent<UILabel>());
		}

		// The custom game's party panel: its two teams, its popup menu and its invitation dialog.
		GameObject party = Add("CustomGameParty", gui, typeof(Mothership.GUI.CustomGames.CustomGamePartyGUIView));
		GameObject teams = Add("Teams", party);
		foreach (Mothership.GUI.CustomGames.CustomGameTeamChoice choice in new[] { Mothership.GUI.CustomGames.CustomGameTeamChoice.TeamA, Mothership.GUI.CustomGames.CustomGameTeamChoice.TeamB })
		{
			GameObject team = Add(choice.ToString(), teams, typeof(Mothership.GUI.CustomGames.CustomGameTeamView));
			Fill(team.GetComponent<Mothership.GUI.CustomGames.CustomGameTeamView>(),
				"TeamRepresentation", choice,
				"DragIconToDisplay", Add("DragIcon", team),
				"iconGrid", Add("Icons", team, typeof(UIGrid)).GetComponent<UIGrid>(),
				"largePlayerAvatar", Add("LargeAvatar", team),
				"partyInviteWindow", InviteWindow(team));
		}
		GameObject menu = Add("PopupMenu", party, typeof(Robocraft.GUI.GenericPopupMenuView));
		Fill(menu.GetComponent<Robocraft.GUI.GenericPopupMenuView>(),
			"popupItemTemplate", Add("Item", menu),
			"itemTable", Add("Table", menu, typeof(UITable)).GetComponent<UITable>());
		menu.SetActive(false);
		InvitationDialog(party);
		Fill(party.GetComponent<Mothership.GUI.CustomGames.CustomGamePartyGUIView>(),
			"teamsPanel", teams,
			"secondTeamPanel", teams.transform.GetChild(1).gameObject,
			"dragAndDropText", Add("DragAndDrop", party),
			"yourPartyIsWaitingIndicator", Add("Waiting", party));

		BuildGarageViews(root, gui);
		BuildShopViews(gui);
		BuildSettingsViews(gui);
		// The prefabs that the hub builds by name and looks into, which the scene's holder registers
		// with the factory: the loading screen, shown when a loading starts; the social GUI, whose
		// first child holds its view, the chat window, which the chat's factory wires, and the friend
		// screen; and the glass behind a custom game team's player icon.
		GameObject loading = Resources.Load<GameObject>(StringLookup.Lookup(1458754814));
		LoadingScreen(loading);
		loading.SetActive(false);
		GameObject socialGui = Resources.Load<GameObject>(StringLookup.Lookup(1458702074));
		GameObject social = Add("Social", socialGui, typeof(Mothership.GUI.Social.SocialGUIView));
		GameObject chatWindow = BuildChat(social);
		View("Friends", social, typeof(FriendScreen));
		BuildSocialViews(gui, social, chatWindow);
		GameObject glass = Resources.Load<GameObject>(StringLookup.Lookup(1458715647));
		glass.AddComponent<UISprite>();
		Add("Prefabs", gui, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = new[] { loading, socialGui, glass };
		BuildBattleViews(gui);
		root.SetActive(true);
		gui.transform.Find("CustomGame").gameObject.SetActive(false); // its options built, hidden till shown
	}

	/// <summary>
	/// A battle's scene: the root carrying MainSimulationContextHolderLoader, which adds the context
	/// of the game mode when it wakes, and the objects that the battle code looks up.
	/// </summary>
	static void BuildBattleScene()
	{
		GameObject root = new GameObject("Simulation");
		root.SetActive(false);
		root.AddComponent<MainSimulationContextHolderLoader>();
		Add("Main Camera", root, typeof(Camera), typeof(Simulation.SimulationCamera)).tag = "MainCamera";
		AddCameraParts(root.transform.Find("Main Camera").gameObject);
		Add("Minimap", root, typeof(MinimapView));
		Add("Music", root, typeof(MusicManager));
		BuildMatchScene(root);
		// The spawn points of each team's start and of the test mode's enemies: a holder of each
		// type, with its points as children, where the battle server has them.
		for (int type = 0; type < 3; type++)
		{
			GameObject points = Add(((SpawnPoints.SpawnPointsType)type).ToString(), root, typeof(SpawnPoints.SpawnPointsHolder));
			points.GetComponent<SpawnPoints.SpawnPointsHolder>().type = (SpawnPoints.SpawnPointsType)type;
			for (int i = 0; i < 4; i++)
			{
				GameServer.Battle.SpawnPoint(type, i, out float x, out float y, out float z);
				Add("SpawnPoint", points, typeof(SpawningPoint)).transform.position = new Vector3(x, y, z);
			}
		}
		// The prefabs that the battle builds by name and looks into, which the scene's holder
		// registers with the factory: the social panel, whose view is its first child, and the
		// loading screen.
		GameObject social = Resources.Load<GameObject>(StringLookup.Lookup(1458702074));
		BuildChat(Add("Social", social, typeof(Mothership.GUI.Social.SocialGUIView)));
		GameObject loading = Resources.Load<GameObject>(StringLookup.Lookup(1458754814));
		LoadingScreen(loading);
		Add("Prefabs", Add("Interface", root), typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = new[] { social, loading };
		BuildPings(root);
		root.SetActive(true);
	}

	/// <summary>
	/// The login screen: the root object carrying Login.Login, and the widgets and dialogs that its
	/// fields point to. As in the engine's scene data, fields are filled by name and the objects wake
	/// once the whole scene stands.
	/// </summary>
	static void BuildLoginScene()
	{
		GameObject root = new GameObject("UIRoot");
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		GameObject loginObject = Add("Login", root);
		Type loginType = Game.GetType("Login.Login");
		Component login = loginType == null ? null : loginObject.AddComponent(loginType);
		if (login == null)
			Console.WriteLine("> Login.Login (src/Login/Login.cs) is not in the build yet: the login screen stands without it.");

		GameObject panel = Add("Panel", loginObject, typeof(UIPanel));
		UIInput username = Add("Username", panel, typeof(UIInput)).GetComponent<UIInput>();
		username.label = Add("Text", username.gameObject, typeof(UILabel)).GetComponent<UILabel>();
		UIInput password = Add("Password", panel, typeof(UIInput)).GetComponent<UIInput>();
		password.inputType = UIInput.InputType.Password;
		UIToggle rememberMe = Add("RememberMe", panel, typeof(UIToggle)).GetComponent<UIToggle>();
		UIButton loginWithSteam = Button("LoginWithSteam", panel, login, "OnSwapToSteamLoginClicked");
		Button("LoginButton", panel, login, "OnClickLoginButton");
		Button("RegisterButton", panel, login, "OnClickRegisterButton");
		Button("RecoverPasswordButton", panel, login, "OnClickRecoverPassword");
		On(username.onSubmit, login, "OnSubmitUsername");
		On(password.onSubmit, login, "OnSubmitPassword");
		On(rememberMe.onChange, login, "OnValueChangeRememberMe");

		GameObject loading = Add("LoadingScreen", loginObject);
		loading.SetActive(false);
		LoadingScreen(loading);

		GameObject errorDialog = ErrorDialog(Add("ErrorDialog", loginObject));

		GameObject emailCapture = Add("EmailCapture", loginObject, typeof(Login.EmailCapture));
		Login.EmailCaptureDialog captureDialog = Dialog<Login.EmailCaptureDialog>("EmailCaptureDialog", emailCapture);
		captureDialog.EmailAddress = Add("EmailAddress", captureDialog.gameObject, typeof(UIInput)).GetComponent<UIInput>();
		captureDialog.EmailAddress.label = Add("Text", captureDialog.EmailAddress.gameObject, typeof(UILabel)).GetComponent<UILabel>();
		captureDialog.EmailAddressMessage = Add("Message", captureDialog.gameObject, typeof(UILabel)).GetComponent<UILabel>();
		captureDialog.Submit = Button("SubmitEmail", captureDialog.gameObject, captureDialog, "OnSubmitClicked");
		captureDialog.Skip = Button("SkipEmail", captureDialog.gameObject, captureDialog, "OnSkipClicked");
		captureDialog.Cancel = Button("CancelEmail", captureDialog.gameObject, captureDialog, "OnCancelClicked");
		Fill(emailCapture.GetComponent<Login.EmailCapture>(),
			"CaptureEmailDialog", captureDialog,
			"ValidateEmailDialog", Dialog<Login.EmailReminderDialog>("EmailReminderDialog", emailCapture),
			"Reward3Dialog", Dialog<Login.EmailRewardDialog>("EmailRewardDialog", emailCapture));

		GameObject steamLogo = Add("SteamLogo", loginObject, typeof(UISprite));
		GameObject steamLogin = Add("SteamLogin", loginObject, typeof(Login.SteamLogin));
		steamLogin.SetActive(false);
		Login.AccountUnverifiedDialog accountUnverified = Dialog<Login.AccountUnverifiedDialog>("AccountUnverifiedDialog", loginObject);
		GameObject tutorial = Add("TutorialStart", loginObject, typeof(TutorialStartController));
		GameObject antiCheat = Add("AntiCheat", loginObject, typeof(Login.EasyAntiCheatClient));
		GameObject version = Add("Version", loginObject, typeof(UILabel));
		GameObject panelDark = Add("PanelDark", panel, typeof(UISprite));
		GameObject table = Add("Table", panel, typeof(UITable));
		if (login != null)
			Fill(login,
				"username", username,
				"password", password,
				"rememberMe", rememberMe,
				"errorDialog", errorDialog.GetComponent<GenericErrorDialogue>(),
				"loadingScreen", loading.GetComponent<GenericLoadingScreen>(),
				"Panel", panel.GetComponent<UIPanel>(),
				"steamLogo", steamLogo,
				"SteamLogin", steamLogin.GetComponent<Login.SteamLogin>(),
				"LoginWithSteam", loginWithSteam,
				"EmailCapture", emailCapture.GetComponent<Login.EmailCapture>(),
				"startTutorialController", tutorial.GetComponent<TutorialStartController>(),
				"PanelDark", panelDark.GetComponent<UISprite>(),
				"accountUnverifiedDialog", accountUnverified,
				"antiCheat", antiCheat.GetComponent<Login.EasyAntiCheatClient>(),
				"version", version.GetComponent<UILabel>(),
				"collapsibleUITable", table.GetComponent<UITable>());

		GameObject pauseMenu = Add("PauseMenu", root, typeof(SetupSplashScreenPauseMenu));
		GameObject menu = Add("Menu", pauseMenu);
		menu.SetActive(false);
		pauseMenu.GetComponent<SetupSplashScreenPauseMenu>().pauseMenuObject = menu;

		root.SetActive(true);
	}

	/// <summary>
	/// A loading screen on the object given: its message, progress bar, additional message and
	/// background.
	/// </summary>
	static void LoadingScreen(GameObject loading)
	{
		GameObject additional = Add("AdditionalMessage", loading);
		Fill(loading.AddComponent<GenericLoadingScreen>(),
			"label", Add("Message", loading, typeof(UILabel)).GetComponent<UILabel>(),
			"slider", Add("Progress", loading, typeof(UISlider)).GetComponent<UISlider>(),
			"additionalMessageContainer", additional,
			"additionalMessageLabel", Add("Text", additional, typeof(UILabel)).GetComponent<UILabel>(),
			"background", Add("Background", loading, typeof(UIWidget)).GetComponent<UIWidget>());
	}

	/// <summary>
	/// A child object with the components given, added while the scene is still asleep.
	/// </summary>
	/// <summary>
	/// A custom game team's invite window, hidden till an empty slot opens it: the list of players
	/// to invite, whose rows copy a template with the player's name, avatar and invite button.
	/// </summary>
	static GameObject InviteWindow(GameObject team)
	{
		GameObject invite = Add("Invite", team);
		GameObject row = Add("Player", invite, typeof(Mothership.GUI.Party.InvitablePlayerItemView));
		Buttons(row, "inviteButton");
		Fill(row.GetComponent<Mothership.GUI.Party.InvitablePlayerItemView>(),
			"playerName", Add("Name", row, typeof(UILabel)).GetComponent<UILabel>(),
			"playerAvatar", Add("Avatar", row, typeof(UITexture)).GetComponent<UITexture>());
		row.SetActive(false);
		Fill(Add("Players", invite, typeof(Robocraft.GUI.Iteration2.GenericListView)).GetComponent<Robocraft.GUI.Iteration2.GenericListView>(), "itemTemplate", row);
		invite.SetActive(false);
		return invite;
	}

	static GameObject Add(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	static UIButton Button(string name, GameObject parent, Component target, string method)
	{
		UIButton button = Add(name, parent, typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>();
		On(button.onClick, target, method);
		return button;
	}

	/// <summary>
	/// A dialog on a hidden object of its own, with the panel that it shows.
	/// </summary>
	static T Dialog<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = Add(name, parent, typeof(T), typeof(UIPanel));
		go.SetActive(false);
		T dialog = go.GetComponent<T>();
		FieldInfo panel = typeof(T).GetField("Panel") ?? typeof(T).GetField("panel");
		if (panel != null)
			panel.SetValue(dialog, go.GetComponent<UIPanel>());
		return dialog;
	}

	/// <summary>
	/// Wires a widget's event to a public method of the scene's component, as the scene does.
	/// </summary>
	static void On(System.Collections.Generic.List<EventDelegate> list, Component target, string method)
	{
		if (target != null)
			list.Add(new EventDelegate((EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), target, method)));
	}

	/// <summary>
	/// A child object carrying a view, with an object of its own for each widget, object or
	/// transform that the view's fields point to and that is not given yet.
	/// </summary>
	static GameObject View(string name, GameObject parent, Type view)
	{
		GameObject go = Add(name, parent, view);
		Component component = go.GetComponent(view);
		foreach (FieldInfo field in view.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(component) != null)
				continue;
			if (field.FieldType == typeof(GameObject))
				field.SetValue(component, Add(field.Name, go));
			else if (field.FieldType == typeof(Transform))
				field.SetValue(component, Add(field.Name, go).transform);
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
				field.SetValue(component, Add(field.Name, go, field.FieldType).GetComponent(field.FieldType));
		}
		return go;
	}

	/// <summary>
	/// A child object for each of the view's fields named, which point to them, with the widget and
	/// the GUI component's view that the screen's binder wires: a text label, an image, a button.
	/// </summary>
	static void Labels(GameObject view, params string[] fields)
	{
		Parts(view, typeof(UILabel), typeof(Robocraft.GUI.GenericTextLabelComponentView), "label", fields);
	}

	static void Images(GameObject view, params string[] fields)
	{
		Parts(view, typeof(UITexture), typeof(Robocraft.GUI.GenericImageComponentView), "image", fields);
	}

	static void Buttons(GameObject view, params string[] fields)
	{
		Parts(view, typeof(UIButton), typeof(Robocraft.GUI.GenericButtonComponentView), "button", fields);
	}

	static void Parts(GameObject view, Type widget, Type part, string widgetField, string[] fields)
	{
		Component component = view.GetComponents<MonoBehaviour>()[0];
		foreach (string field in fields)
		{
			GameObject go = Add(field, view, widget, part, typeof(BoxCollider));
			Fill(go.GetComponent(part), widgetField, go.GetComponent(widget));
			Fill(component, field, go);
		}
	}

	static void Fill(Component component, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
	}
}
