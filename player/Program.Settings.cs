// The start's part of the hub's settings side: the settings, controls and pause screens with the
// buttons that show them, and the tutorial button and dialog, built with the hub's scene.
using System;
using System.Globalization;
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// The settings side of the hub: the button that shows the settings screen, the settings screen
	/// (volumes, quality, privacy, a button a language, the controls button, OK and Cancel), the
	/// controls screen (a row an assignment, made from a hidden template, the dialog that waits for
	/// a key, confirm, cancel and reset), the pause menu that Esc shows (resume and quit in each of
	/// its layouts, the garage's and the build mode's, and the quit confirmation) and the tutorial
	/// button.
	/// </summary>
	static void BuildSettingsViews(GameObject gui)
	{
		GameObject show = Add("SettingsScreenButton", gui, typeof(ButtonTypeBroadcaster), typeof(Mothership.UIDisplayScreenListener), typeof(BoxCollider));
		show.GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.Confirm;
		show.GetComponent<Mothership.UIDisplayScreenListener>().inputType = GuiInputType.Show;
		show.GetComponent<Mothership.UIDisplayScreenListener>().screenToDisplay = GuiScreens.SettingsScreen;

		GameObject settings = Add("Settings", gui, typeof(Mothership.SettingsScreen));
		GameObject languages = Add("Languages", settings);
		GameObject language = Add("LanguageTemplate", languages, typeof(UILabel), typeof(Mothership.UILanguageButton), typeof(BoxCollider));
		language.GetComponent<Mothership.UILanguageButton>().listenerParent = settings.transform;
		language.GetComponent<Mothership.UILanguageButton>().label = language.GetComponent<UILabel>();
		language.SetActive(false);
		Fill(settings.GetComponent<Mothership.SettingsScreen>(),
			"masterVolume", Add("MasterVolume", settings, typeof(UISlider)).GetComponent<UISlider>(),
			"musicVolume", Add("MusicVolume", settings, typeof(UISlider)).GetComponent<UISlider>(),
			"sfxVolume", Add("SfxVolume", settings, typeof(UISlider)).GetComponent<UISlider>(),
			"quality", Add("Quality", settings, typeof(UIPopupList)).GetComponent<UIPopupList>(),
			"hidden", Add("Hidden", settings, typeof(UIToggle), typeof(BoxCollider)).GetComponent<UIToggle>(),
			"muted", Add("Muted", settings, typeof(UIToggle), typeof(BoxCollider)).GetComponent<UIToggle>(),
			"language", Add("Language", settings, typeof(UILabel)).GetComponent<UILabel>(),
			"languageButtonTemplate", language.GetComponent<Mothership.UILanguageButton>());
		ButtonTypes(settings, "Controls", ButtonType.ControlSettings, "OK", ButtonType.SettingsOk, "Cancel", ButtonType.SettingsCancel);
		settings.SetActive(false);

		GameObject controls = Add("Controls", gui, typeof(ControlsScreen));
		GameObject row = Add("RowTemplate", Add("Rows", controls), typeof(UILabel), typeof(InputAssignmentButton), typeof(BoxCollider));
		row.SetActive(false);
		Fill(controls.GetComponent<ControlsScreen>(), "pressAnyKeyDialog", Add("PressAnyKey", controls), "rowTemplate", row.GetComponent<InputAssignmentButton>());
		controls.GetComponent<ControlsScreen>().pressAnyKeyDialog.SetActive(false);
		ButtonTypes(controls, "Confirm", ButtonType.Confirm, "Cancel", ButtonType.Cancel, "Reset", ButtonType.Reset);
		controls.SetActive(false);

		GameObject pause = Add("PauseMenu", gui, typeof(PauseMenuWidgetMothership));
		GameObject[] layouts = { Add("Garage", pause), null, Add("BuildMode", pause) };
		ButtonTypes(layouts[0], "Resume", ButtonType.ResumeGame, "Quit", ButtonType.QuitGame);
		ButtonTypes(layouts[2], "Resume", ButtonType.ResumeGame, "Quit", ButtonType.QuitGame);
		GameObject confirmQuit = Add("ConfirmQuit", pause);
		ButtonTypes(confirmQuit, "Confirm", ButtonType.Confirm, "Cancel", ButtonType.Cancel);
		confirmQuit.SetActive(false);
		Fill(pause.GetComponent<PauseMenuWidgetMothership>(), "layouts", layouts, "confirmQuitDialog", confirmQuit);
		pause.SetActive(false);

		Add("TutorialButton", gui, typeof(Mothership.TutorialButton), typeof(BoxCollider));
		ButtonTypes(gui.transform.Find("Garage").gameObject, "NewRobotButton", ButtonType.OpenNewRobotOptions);
		ButtonTypes(gui.transform.Find("NewRobotOptions").gameObject, "AddSlot", ButtonType.AddNewGarageSlot);
	}

	/// <summary>
	/// The garage's dialog that offers the tutorial when a new slot is bought (hidden): confirm
	/// takes it, cancel skips it.
	/// </summary>
	static GameObject TutorialDialog(GameObject garage)
	{
		GameObject dialog = Add("TutorialDialog", garage, typeof(Robocraft.GUI.Iteration2.GenericDialogView));
		Fill(dialog.GetComponent<Robocraft.GUI.Iteration2.GenericDialogView>(), "confirmButton", Add("Confirm", dialog, typeof(BoxCollider)), "cancelButton", Add("Skip", dialog, typeof(BoxCollider)));
		dialog.SetActive(false);
		return dialog;
	}

	/// <summary>
	/// A button for each name and button type given, which sends its type up to its screen.
	/// </summary>
	static void ButtonTypes(GameObject parent, params object[] buttons)
	{
		for (int i = 0; i < buttons.Length; i += 2)
			Add((string)buttons[i], parent, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = (ButtonType)buttons[i + 1];
	}

	/// <summary>
	/// Typing into an object: a field takes the text, a slider the number, a popup list the item.
	/// </summary>
	static void Type(GameObject target, string text)
	{
		if (target.GetComponent<UISlider>() != null)
			target.GetComponent<UISlider>().value = float.Parse(text, CultureInfo.InvariantCulture);
		else if (target.GetComponent<UIPopupList>() != null)
			target.GetComponent<UIPopupList>().value = text;
		else
			target.GetComponent<UIInput>().value = text;
	}

	/// <summary>
	/// The value that a slider, a checkbox, a popup list or a target indicator's fill shows, for
	/// `screen`.
	/// </summary>
	static string Value(Transform t)
	{
		if (t.GetComponent<UIProgressBar>() != null)
			return " = " + t.GetComponent<UIProgressBar>().value.ToString(CultureInfo.InvariantCulture);
		if (t.GetComponent<Renderer>() != null && t.GetComponent<Renderer>().sharedMaterial != null)
			return " = " + t.GetComponent<Renderer>().sharedMaterial.color;
		if (t.GetComponent<UIToggle>() != null)
			return " = " + t.GetComponent<UIToggle>().value;
		if (t.GetComponent<UISprite>() != null && t.GetComponentInParent<TargetIndicatorView>() != null)
			return " = " + t.GetComponent<UISprite>().fillAmount.ToString(CultureInfo.InvariantCulture);
		return t.GetComponent<UIPopupList>() != null ? " = " + t.GetComponent<UIPopupList>().value : string.Empty;
	}
}
