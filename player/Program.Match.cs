// The start's part of a running match: the input plug-in's actions that the match reads, as the
// user binds and holds them, and where an object stands.
//   bind ACTION KEY [-] | hold KEY FRAMES | pos OBJECT
// bind gives the key to the action (by its name in src/InputConfiguration.xml, its negative pole
// with -) through the controls' own reassignment, SaveDataManager.ReplaceElementMapWithKey; hold
// keeps the key down for the frames given; pos prints the position of the object of that name or tag.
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
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				EngineHost.KeyDown(key);
				for (int frame = int.Parse(words[2]); frame > 0; frame--)
					EngineHost.RunFrame();
				EngineHost.KeyUp(key);
				return true;
			case "pos":
				GameObject found = GameObject.Find(words[1]) ?? GameObject.FindWithTag(words[1]);
				if (found == null)
					throw new ArgumentException("no active object " + words[1]);
				Console.WriteLine(found.name + " at " + found.transform.position);
				return true;
		}
		return false;
	}
}
