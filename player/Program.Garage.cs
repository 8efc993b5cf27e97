// The start's part of the hub's scene for the garage and build mode: the garage's buttons, the
// robot's settings, the new robot options, the weapon order, build mode's top bar buttons, the
// cube selectors with an item for each cube of the game servers' list, the build tools and the
// camera. Each button sends its ButtonType up to the view that hears it, as the scene wires
// it. Two actions serve the garage's jobs: `submit OBJECT`, the Return key in the input OBJECT
// (UIInput.Submit, which runs onSubmit), and an OBJECT written NAME[N]/PATH, the Nth active object
// of that name (the garage's slots share their template's name).
using System;
using System.Linq;
using UnityEngine;

internal static partial class Program
{
	static void BuildGarageViews(GameObject root, GameObject gui)
	{
		// The camera, on its rig that looks down at the robot in its bay: build mode puts the camera
		// back on the rig and aims the ghost cube from it.
		GameObject rig = Add("CameraRig", root);
		rig.transform.position = new Vector3(5f, 2.4f, 4f);
		rig.transform.LookAt(new Vector3(5f, 0.4f, 5f));
		Add("Main Camera", rig, typeof(Camera)).tag = "MainCamera";

		// The garage's buttons, which act on the selected slot, shown with the garage.
		GameObject garage = gui.transform.Find("Garage").gameObject;
		GameObject options = Add("GarageOptions", garage, typeof(Mothership.GarageOptionsView));
		GameObject buttons = Add("Buttons", options);
		Broadcaster("EditButton", buttons, ButtonType.Edit);
		Broadcaster("DismantleButton", buttons, ButtonType.Dismantle);
		Broadcaster("MoveLeftButton", buttons, ButtonType.MoveGarageSlotLeft);
		Broadcaster("MoveRightButton", buttons, ButtonType.MoveGarageSlotRight);
		Broadcaster("ControlSettingsButton", buttons, ButtonType.ControlSettings);
		GameObject copy = Broadcaster("CopyButton", buttons, ButtonType.CopyRobot);
		Fill(options.GetComponent<Mothership.GarageOptionsView>(),
			"garageButtons", buttons,
			"readOnlyGarageButtons", Add("ReadOnlyButtons", options),
			"copyButton", copy.AddComponent<UIButton>());
		// A slot's name field, hidden until its toggle shows it.
		GameObject nameInput = garage.transform.Find("SlotTemplate/NameInput").gameObject;
		garage.transform.Find("SlotTemplate/NameToggle").GetComponent<UIToggleButtonBroadcaster>().toggleObject = nameInput;
		nameInput.SetActive(false);

		// The dialog that confirms dismantling the selected robot.
		GameObject sell = Add("SellRobotDialog", gui, typeof(SellRobotDialog));
		Fill(sell.GetComponent<SellRobotDialog>(),
			"firstLabel", Add("Title", sell, typeof(UILabel)).GetComponent<UILabel>(),
			"secondLabel", Add("Message", sell, typeof(UILabel)).GetComponent<UILabel>(),
			"thirdLabel", Add("SellText", sell, typeof(UILabel)).GetComponent<UILabel>(),
			"sellButton", Add("SellButton", sell, typeof(BoxCollider)));
		sell.SetActive(false);

		// The robot's control settings: the control type, three check boxes, confirm and cancel.
		GameObject settings = Add("RobotSettings", garage, typeof(Mothership.RobotSettingsView));
		GameObject panel = Add("SettingsPanel", settings);
		Fill(settings.GetComponent<Mothership.RobotSettingsView>(),
			"settingsPanel", panel,
			"popupList", Add("ControlType", panel, typeof(UIPopupList)).GetComponent<UIPopupList>(),
			"verticalStrafingCB", CheckBox("VerticalStrafing", panel),
			"tracksTurnOnSpotCB", CheckBox("TracksTurnOnSpot", panel),
			"sidewaysSteeringCB", CheckBox("SidewaysSteering", panel));
		Broadcaster("SettingsConfirm", panel, ButtonType.Confirm);
		Broadcaster("SettingsCancel", panel, ButtonType.Cancel);
		panel.SetActive(false);

		// The new robot options: a prebuilt robot, the robot shop, close (the settings' part adds the
		// slot bought).
		GameObject newRobotOptions = Add("NewRobotOptions", gui, typeof(NewRobotOptionsView));
		Fill(newRobotOptions.GetComponent<NewRobotOptionsView>(),
			"adjustedLayout", Add("AdjustedLayout", newRobotOptions),
			"defaultLayout", Add("DefaultLayout", newRobotOptions));
		Broadcaster("PrebuiltButton", newRobotOptions, ButtonType.PrebuiltRobotScreen);
		Broadcaster("RobotShopButton", newRobotOptions, ButtonType.FromGarageToShop);
		Broadcaster("NewRobotClose", newRobotOptions, ButtonType.Close);
		newRobotOptions.SetActive(false);

		// The prebuilt robot screen's buttons: new colours, and the robot of the parts chosen built;
		// the screen is hidden until it is shown.
		GameObject prebuilt = gui.transform.Find("PrebuiltRobot").gameObject;
		Broadcaster("RandomColourButton", prebuilt, ButtonType.NextRandomColor);
		Broadcaster("CreateRobotButton", prebuilt, ButtonType.CreateRobot);
		prebuilt.SetActive(false);

		// The weapon order: a button for each weapon slot, the cursor, the delete confirmation and
		// the buttons that act on the highlighted slot.
		GameObject order = Add("WeaponOrder", gui, typeof(Mothership.WeaponReorderView));
		Mothership.WeaponReorderButton[] slots = new Mothership.WeaponReorderButton[5];
		for (int i = 0; i < slots.Length; i++)
		{
			GameObject weapon = Add("Weapon" + i, order, typeof(Mothership.WeaponReorderButton), typeof(BoxCollider));
			slots[i] = weapon.GetComponent<Mothership.WeaponReorderButton>();
			slots[i].weaponSprite = Add("Sprite", weapon, typeof(UISprite)).GetComponent<UISprite>();
			slots[i].weaponLabel = Add("Name", weapon, typeof(UILabel)).GetComponent<UILabel>();
			slots[i].selectedHighlight = Add("Highlight", weapon);
		}
		GameObject confirmDelete = Add("ConfirmDelete", order);
		Fill(order.GetComponent<Mothership.WeaponReorderView>(),
			"buttons", slots,
			"weaponCursor", Add("Cursor", order, typeof(Mothership.WeaponReorderCursor)).GetComponent<Mothership.WeaponReorderCursor>(),
			"confirmDeleteDialog", confirmDelete,
			"confirmDeleteLabel", Add("Message", confirmDelete, typeof(UILabel)).GetComponent<UILabel>());
		Broadcaster("DeleteConfirm", confirmDelete, ButtonType.WeaponReorderDeleteConfirm);
		Broadcaster("DeleteCancel", confirmDelete, ButtonType.WeaponReorderDeleteCancel);
		Broadcaster("WeaponSelect", order, ButtonType.WeaponReorderSelect);
		Broadcaster("WeaponDelete", order, ButtonType.WeaponReorderDelete);
		Broadcaster("WeaponLeft", order, ButtonType.WeaponReorderMoveLeft);
		Broadcaster("WeaponRight", order, ButtonType.WeaponReorderMoveRight);
		Broadcaster("WeaponOrderDone", order, ButtonType.Confirm);

		// Build mode's top bar, shown over its inventory, with the test drive; build mode's buttons
		// to the cube inventory, the weapon order, the menu and the paint palette, and the one that
		// centres the robot; the garage's to the inventory.
		Broadcaster("TestButton", gui.transform.Find("TopBarBuildMode").gameObject, ButtonType.Test);
		GameObject buildButtons = Add("BuildModeButtons", gui);
		ScreenButton("BuildInventoryButton", buildButtons, GuiScreens.InventoryScreen);
		ScreenButton("WeaponOrderButton", buildButtons, GuiScreens.ManageLoadoutScreen);
		ScreenButton("MenuButton", buildButtons, GuiScreens.PauseMenu);
		ScreenButton("PaintButton", buildButtons, GuiScreens.PaintColorSelector);
		Add("CentreRobotButton", buildButtons, typeof(Mothership.CentreRobotButton), typeof(BoxCollider));
		ScreenButton("GarageInventoryButton", options, GuiScreens.InventoryScreen);

		// The paint tool's palette of the build mode: a swatch a colour that a player without premium
		// can pick, each picked by a click.
		GameObject paint = Add("PaintTool", gui, typeof(PaintToolView));
		PaintToolView palette = paint.GetComponent<PaintToolView>();
		palette.swatches = new UIWidget[4];
		for (int i = 0; i < palette.swatches.Length; i++)
			palette.swatches[i] = Button("Swatch" + i, paint, palette, "OnSwatchClicked").gameObject.AddComponent<UISprite>();
		paint.SetActive(false);

		// The cube selectors of build mode and of the garage, each with an item for each cube and
		// the confirmation that takes a chosen cube into build mode.
		foreach (ScreenType type in new[] { ScreenType.Edit, ScreenType.MainMenu })
		{
			GameObject selector = Add("CubeSelector" + type, gui, typeof(Mothership.GUI.Inventory.CubeSelector));
			GameObject popup = Add("BuildConfirm", selector);
			Mothership.GUI.Inventory.CubeSelector cubes = selector.GetComponent<Mothership.GUI.Inventory.CubeSelector>();
			cubes.screenType = type;
			cubes.buildConfirmPopup = popup;
			cubes.dontShowAgainCheckbox = Add("DontShowAgain", popup, typeof(UIToggle)).GetComponent<UIToggle>();
			Broadcaster("BuildConfirmOk", popup, ButtonType.Confirm);
			Broadcaster("BuildConfirmCancel", popup, ButtonType.Cancel);
			ScreenButton("InventoryClose" + type, selector, GuiScreens.InventoryScreen, GuiInputType.Toggle);
			foreach (uint cube in new[] { GameServer.Catalog.Block, GameServer.Catalog.Wheel, GameServer.Catalog.Cloak, GameServer.Catalog.Energy, GameServer.Catalog.Radar, GameServer.Catalog.Hover, GameServer.Catalog.Thruster, GameServer.Catalog.Wing, GameServer.Catalog.Shield, GameServer.Catalog.Teleport, GameServer.Catalog.Rotor, GameServer.Catalog.Propeller, GameServer.Catalog.Track, GameServer.Catalog.Ski, GameServer.Catalog.Emp }.Concat(WeaponCubes.Keys).Concat(LegCubes))
				Add("Cube" + cube.ToString("x"), selector, typeof(SetCurrentCubeTypeCommand), typeof(BoxCollider)).GetComponent<SetCurrentCubeTypeCommand>().cube = new CubeTypeID(cube);
		}

		// Build mode's tools: the launcher that places the ghost cube, the painter and the ghost;
		// they and build mode's buttons are the props shown in build mode.
		GameObject props = root.transform.Find("Props").gameObject;
		GameObject tools = Add("BuildTools", props);
		Add("CubeLauncher", tools, typeof(Mothership.MirrorCubeLauncher));
		Add("CubePainter", tools, typeof(DisplayCubePainter));
		Add("GhostCube", tools, typeof(Mothership.GhostCube), typeof(Mothership.GhostCubeCaster));
		// Mirror mode's objects, shown while it is on: its line, and the ghost across the line with
		// its own launcher.
		GameObject mirror = Add("MirrorMode", tools, typeof(Mothership.MirrorModeToggler));
		Add("MirrorLine", mirror, typeof(Mothership.MirrorLineDisplay));
		Add("MirrorGhostCube", mirror, typeof(Mothership.GhostCube), typeof(Mothership.GhostCubeCaster), typeof(Mothership.MirrorCubeLauncher)).GetComponent<Mothership.GhostCubeCaster>().requiresMirrorMode = true;
		Fill(props.GetComponent<Mothership.MothershipPropActivator>(), "mothershipProp", new[] { tools, buildButtons });
		tools.SetActive(false);
		buildButtons.SetActive(false);
	}

	static GameObject Broadcaster(string name, GameObject parent, ButtonType type)
	{
		GameObject button = Add(name, parent, typeof(ButtonTypeBroadcaster), typeof(BoxCollider));
		button.GetComponent<ButtonTypeBroadcaster>().buttonType = type;
		return button;
	}

	/// <summary>
	/// A button that shows a screen, or toggles it: its confirm goes to its own screen listener.
	/// </summary>
	static void ScreenButton(string name, GameObject parent, GuiScreens screen, GuiInputType input = GuiInputType.Show)
	{
		GameObject button = Broadcaster(name, parent, ButtonType.Confirm);
		Mothership.UIDisplayScreenListener listener = button.AddComponent<Mothership.UIDisplayScreenListener>();
		listener.inputType = input;
		listener.screenToDisplay = screen;
	}

	static Mothership.CheckBoxSetting CheckBox(string name, GameObject parent)
	{
		GameObject box = Add(name, parent, typeof(Mothership.CheckBoxSetting), typeof(BoxCollider));
		Mothership.CheckBoxSetting checkBox = box.GetComponent<Mothership.CheckBoxSetting>();
		checkBox.checkBoxButton = box.AddComponent<UIButton>();
		checkBox.checkBoxText = Add("Text", box, typeof(UILabel)).GetComponent<UILabel>();
		checkBox.checkMark = Add("Mark", box);
		return checkBox;
	}

	/// <summary>
	/// NAME[N]/PATH: the Nth active object named NAME, counted from 1 in the order the objects were
	/// made (the garage's slots, which share their template's name), then the path below it.
	/// </summary>
	static GameObject FindNth(string name)
	{
		int open = name.IndexOf('['), close = name.IndexOf(']');
		string named = name.Substring(0, open);
		Transform[] all = Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == named && t.gameObject.activeInHierarchy);
		Transform nth = all[int.Parse(name.Substring(open + 1, close - open - 1)) - 1];
		string path = name.Substring(close + 1).TrimStart('/');
		return (path.Length == 0 ? nth : nth.Find(path)).gameObject;
	}
}
