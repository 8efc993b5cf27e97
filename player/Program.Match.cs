// The start's part of a running match: the input plug-in's actions that the match reads, as the
// user binds and holds them, and where an object stands.
//   bind ACTION KEY [-] | hold KEY FRAMES | pos OBJECT | battle end TEAM | battle capture INDEX TEAM | battle kill VICTIM KILLER | battle destroybase TEAM | battle basestate TEAM CHARGE | battle equalizer KIND TEAM FIGURE | battle surrender NAME | battle vote NAME yes|no | camera X Y Z TX TY TZ
// bind gives the key to the action (by its name in src/InputConfiguration.xml, its negative pole
// with -) through the controls' own reassignment, SaveDataManager.ReplaceElementMapWithKey; hold
// keeps the key down for the frames given; pos prints the position of the object of that name or tag; battle has the battle server's stand-in end the match with TEAM the winner, TEAM capture the capture point INDEX, or the player KILLER kill the player VICTIM (by their ids in the match), or have TEAM's base destroyed (the other team wins), or tell of TEAM's base charged to CHARGE (0 to 4), or tell of the equalizer crystal's event KIND for TEAM (AudioEventKind's number; FIGURE the countdown's seconds), or the team's member NAME ask to surrender or vote in the team's surrender vote.
using System;
using Rewired;
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// The objects of a battle's scene that its match shows: the ground, the pause menu, hidden,
	/// with its self-destruct dialog and surrender cooldown notes hidden, a screen an index of its
	/// kinds and its buttons (quit, resume, surrender, respawn); the prefabs of its results.
	/// </summary>
	static void BuildMatchScene(GameObject root)
	{
		GameObject pauseMenu = View("PauseMenu", root, typeof(PauseMenuWidgetSimulation));
		foreach (Transform part in pauseMenu.transform)
			part.gameObject.SetActive(false);
		GameObject[] screens = new GameObject[8];
		foreach (PauseMenuWidgetSimulation.PauseMenuScreen screen in Enum.GetValues(typeof(PauseMenuWidgetSimulation.PauseMenuScreen)))
			screens[(int)screen] = screens[(int)screen] ?? Add(screen.ToString(), pauseMenu);
		pauseMenu.GetComponent<PauseMenuWidgetSimulation>().screens = screens;
		string[] buttons = { "Quit", "Resume", "Surrender", "Respawn" };
		ButtonType[] types = { ButtonType.Confirm, ButtonType.Cancel, ButtonType.Surrender, ButtonType.Teleport };
		for (int i = 0; i < buttons.Length; i++)
			Add(buttons[i], pauseMenu, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = types[i];
		pauseMenu.SetActive(false);
		// The surrender vote's panel, hidden until a vote starts, in the modes whose contexts bind
		// its presenter.
		if (WorldSwitchController.GetGameMode() == GameModeType.TeamDeathmatch || WorldSwitchController.GetGameMode() == GameModeType.Normal)
			View("SurrenderVote", root, typeof(SurrenderVoteView)).SetActive(false);

		// The HUD's power bar of the local machine, with its warning hidden.
		GameObject powerBar = View("PowerBar", root, typeof(PowerBarImplementor));
		powerBar.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
		powerBar.GetComponent<PowerBarImplementor>().notEnoughPower.SetActive(false);

		// The HUD's wait for the respawn, hidden until it counts down.
		View("RespawnWait", root, typeof(HUDWaitTimeView)).SetActive(false);
		// The HUD's note that the respawn is ready, hidden until it is; a click on it respawns (in
		// the modes whose contexts bind its controller: not Sudden Death or the Pit).
		if (WorldSwitchController.GetGameMode() != GameModeType.SuddenDeath && WorldSwitchController.GetGameMode() != GameModeType.Pit)
			Add("ReadyToRespawn", root, typeof(ReadyToRespawnView), typeof(BoxCollider)).SetActive(false);
		// The HUD's charge of each team's base, in Sudden Death, whose context alone binds its
		// presenter.
		if (WorldSwitchController.GetGameMode() == GameModeType.SuddenDeath)
			View("TeamBaseStats", root, typeof(TeamBaseStatsView));
		// The battle stats screen of a match (a test drive has none), hidden until it shows: the
		// players' names and scores.
		if (WorldSwitchController.GetGameMode() != GameModeType.TestMode)
			View("BattleStats", root, typeof(BattleStatsView)).SetActive(false);

		// The map's ground: a flat box whose top stands at the spawn points' feet (height 0), on
		// the layer that the machines' ground casts look for.
		GameObject ground = Add("Ground", root, typeof(BoxCollider));
		ground.layer = PhysicsLayers.LayerIndex13;
		ground.GetComponent<BoxCollider>().size = new Vector3(2000f, 10f, 2000f);
		ground.transform.position = new Vector3(0f, -5f, 0f);

		// The prefabs of the match's results, which the scene's holder registers: victory, defeat
		// and draw, each with its animation.
		GameObject[] results = new GameObject[4];
		string[] names = { StringLookup.Lookup(1458824450), StringLookup.Lookup(1458824467), StringLookup.Lookup(1458824524), "[BattleStats]Containers/BattleResults_Draw" };
		for (int i = 0; i < names.Length; i++)
		{
			(results[i] = Resources.Load<GameObject>(names[i])).AddComponent<Animation>();
			results[i].name = names[i];
		}
		Add("Results", root, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = results;

		// In Normal mode, whose context alone binds their presenters: the capture point, whose
		// prefab its spawn builds by name (inactive until its entity stands), and the HUD's health
		// bar of the capture point in reach, hidden.
		if (WorldSwitchController.GetGameMode() != GameModeType.Normal)
			return;
		GameObject capturePoint = View(StringLookup.Lookup(1458815817), root, typeof(Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour));
		capturePoint.AddComponent<Simulation.Sight.SpotterStructureImplementor>();
		Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour point = capturePoint.GetComponent<Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour>();
		point.captureParticles = new ParticleSystem[0];
		point.team = Color.blue;
		point.enemy = Color.red;
		foreach (Renderer renderer in new[] { point.sphere, point.plateFx })
			renderer.sharedMaterial = new Material((Shader)null);
		capturePoint.SetActive(false);
		Add("CapturePoints", root, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = new[] { capturePoint };
		View("CapturePointHealth", root, typeof(HUDBattleArenaWidget)).SetActive(false);
		// The effect on a team base whose shield falls at the match's end, hidden until then.
		Add("Supernova", root, typeof(SupernovaEffect)).SetActive(false);
		// The HUD's indicators of the match's targets, an item a target from its template: a
		// sprite filled with the capture's progress or the base's charge (empty at first), a label.
		GameObject indicator = View("TargetIndicators", root, typeof(TargetIndicatorView)).GetComponent<TargetIndicatorView>().itemTemplate;
		indicator.AddComponent<UISprite>().fillAmount = 0f;
		indicator.AddComponent<UILabel>();
		indicator.SetActive(false);
	}

	/// <summary>
	/// The prefabs of the map's pings in the order of their types (move here, going here, danger),
	/// each a marker with an outline and the pinger's name; their holder, the scene's last, is the
	/// factory of the ping engines, which keep the last one added.
	/// </summary>
	static void BuildPings(GameObject root)
	{
		GameObject[] pings = new GameObject[3];
		for (int type = 0; type < pings.Length; type++)
		{
			pings[type] = Resources.Load<GameObject>(((Simulation.PingType)type).ToString());
			pings[type].SetActive(false);
			Simulation.MapPingComponent ping = pings[type].AddComponent<Simulation.MapPingComponent>();
			ping.pingRenderer = Add("Marker", pings[type], typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			ping.outlineRenderer = Add("Outline", pings[type], typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			ping.pingRenderer.sharedMaterial = ping.outlineRenderer.sharedMaterial = new Material((Shader)null);
			ping.pingLabel = Add("Name", pings[type], typeof(UILabel)).GetComponent<UILabel>();
			pings[type].SetActive(true);
		}
		Add("Pings", root, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = pings;
		// The minimap's ping panel (a button a type, the cooldown's bar, the selector), and the map's
		// corners, 300 apart around its middle, where the pings placed on the minimap land.
		PingButtonPanelView panel = Add("PingPanel", root, typeof(PingButtonPanelView)).GetComponent<PingButtonPanelView>();
		panel.buttons = new UIButton[pings.Length];
		for (int type = 0; type < pings.Length; type++)
			panel.buttons[type] = Add("Ping" + (Simulation.PingType)type, panel.gameObject, typeof(UIButton)).GetComponent<UIButton>();
		panel.progressBar = Add("Cooldown", panel.gameObject, typeof(UISlider)).GetComponent<UISlider>();
		panel.selector = Add("Selector", panel.gameObject);
		panel.selector.SetActive(false);
		MapBounds bounds = Add("MapBounds", root, typeof(MapBounds)).GetComponent<MapBounds>();
		bounds.cornerA = Add("CornerA", bounds.gameObject).transform;
		bounds.cornerA.position = new Vector3(150f, 0f, -150f);
		bounds.cornerB = Add("CornerB", bounds.gameObject).transform;
		bounds.cornerB.position = new Vector3(-150f, 0f, 150f);
	}

	/// <summary>
	/// The parts of a Normal match's structures that their spawns look up on their cubes: a team
	/// base's beams (the local team's and the enemy's), its fusion shield and its spotter; the equalizer crystal's
	/// implementor (a crystal renderer, ten light rays, its animator) and its spotter; each on the
	/// cube's object that a machine is built of.
	/// </summary>
	static void StructureCube(uint cube, GameObject prefab)
	{
		prefab = prefab.GetComponent<CubeInstance>().simulationCube;
		if (cube == GameServer.Catalog.TeamBase)
		{
			BaseBeamTeamSwitcher beams = prefab.AddComponent<BaseBeamTeamSwitcher>();
			beams.localTeamBeam = Add("LocalTeamBeam", prefab);
			beams.enemyTeamBeam = Add("EnemyTeamBeam", prefab);
			Add("FusionShield", prefab, typeof(FusionShieldController));
			prefab.AddComponent<Simulation.Sight.SpotterStructureImplementor>();
		}
		if (cube != GameServer.Catalog.Equalizer)
			return;
		EqualizerImplementor crystal = prefab.AddComponent<EqualizerImplementor>();
		crystal.crystal = Add("Crystal", prefab, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		crystal.crystal.sharedMaterial = new Material((Shader)null);
		crystal.rays = new GameObject[10];
		for (int ray = 0; ray < crystal.rays.Length; ray++)
			(crystal.rays[ray] = Add("Ray" + ray, prefab)).SetActive(false);
		prefab.AddComponent<Animator>();
		prefab.AddComponent<Simulation.Sight.SpotterStructureImplementor>();
	}

	static bool ActInMatch(string[] words)
	{
		switch (words[0])
		{
			case "bind":
				string[] args = words[2].Split(' ');
				ControllerMap map = ReInput.players.GetPlayer(0).controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, 0);
				ActionElementMap element = new ActionElementMap
				{
					actionId = ReInput.mapping.GetAction(words[1]).id,
					elementType = ControllerElementType.Button,
					axisContribution = args.Length > 1 && args[1] == "-" ? Pole.Negative : Pole.Positive,
					controllerMap = map,
				};
				new SaveDataManager().ReplaceElementMapWithKey(0, ControllerType.Keyboard, map, element, (KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
				return true;
			case "hold":
				// The keys given (W or W+D) held together for the frames given, at the pace of `wait`.
				string[] keys = words[1].Split('+');
				foreach (string key in keys)
					EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
				for (int frame = int.Parse(words[2]); frame > 0; frame--, System.Threading.Thread.Sleep(15))
					EngineHost.RunFrame();
				foreach (string key in keys)
					EngineHost.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
				return true;
			case "down":
			case "up":
				// A key pressed or let go, for a key held while others are pressed.
				if (words[0] == "down")
					EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				else
					EngineHost.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				EngineHost.RunFrame();
				return true;
			case "battle":
				// What the battle server sends as the match has it: its end with the team given as the
				// winner, a capture point's capture by a team.
				GameServer.Battle battle = (GameServer.Battle)UnityEngine.Networking.NetworkServer.Current;
				string[] values = words[2].Split(' ');
				if (words[1] == "end")
					battle.End(int.Parse(values[0]));
				else if (words[1] == "capture")
					battle.Capture(int.Parse(values[0]), int.Parse(values[1]));
				else if (words[1] == "kill")
					battle.Kill(int.Parse(values[0]), int.Parse(values[1]));
				else if (words[1] == "destroybase")
					battle.DestroyBase(int.Parse(values[0]));
				else if (words[1] == "chargebase")
					battle.ChargeBase(int.Parse(values[0]));
				else if (words[1] == "basestate")
					battle.BaseState(int.Parse(values[0]), float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture));
				else if (words[1] == "equalizer")
					battle.Equalizer(byte.Parse(values[0]), short.Parse(values[1]), short.Parse(values[2]));
				else if (words[1] == "vote")
					battle.Vote(values[0], values[1] == "yes");
				else if (words[1] == "surrender")
					battle.Surrender(values[0]);
				else if (words[1] == "spawn")
					battle.Spawn(values[0], int.Parse(values[1]), float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[3], System.Globalization.CultureInfo.InvariantCulture));
				else if (words[1] == "taunt")
					battle.TauntOf(values[0], int.Parse(values[1]), float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[3], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[4], System.Globalization.CultureInfo.InvariantCulture));
				else if (words[1] == "damage")
					battle.Damage(int.Parse(values[0]), int.Parse(values[1]), byte.Parse(values[2]), byte.Parse(values[3]), byte.Parse(values[4]), int.Parse(values[5]));
				return true;
			case "pos":
				GameObject found = (words[1].Contains("[") ? FindNth(words[1]) : GameObject.Find(words[1])) ?? GameObject.FindWithTag(words[1]);
				if (found == null)
					throw new ArgumentException("no active object " + words[1]);
				Console.WriteLine(found.name + " at " + found.transform.position);
				return true;
			case "camera":
				// The scene's camera placed at X Y Z and aimed at TX TY TZ, where a battle camera that
				// follows the robot would stand (the scene's stays at the map's middle).
				float[] at = Array.ConvertAll((words[1] + " " + words[2]).Split(' '), value => float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
				Camera.main.transform.position = new Vector3(at[0], at[1], at[2]);
				Camera.main.transform.LookAt(new Vector3(at[3], at[4], at[5]));
				return true;
		}
		return false;
	}
}
