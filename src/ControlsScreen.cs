using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The screen that assigns the game's actions to the mouse, keyboard and joystick: the categories
/// of actions with their assignments, the names of the axes and buttons to choose from, and the
/// dialog that waits for a key. A click on an assignment and a renamed assignment go to the
/// presenter through the callbacks that it shows the screen with.
/// </summary>
internal sealed class ControlsScreen : MonoBehaviour
{
	public GameObject pressAnyKeyDialog;

	private Action<int, int, InputAssignmentButton.AssignmentSlot> onAssignmentClicked;
	private Action<int, int, InputAssignmentButton.AssignmentSlot, string> onAssignmentRenamed;
	private Dictionary<int, ItemGroup2> categories;
	private FasterList<string> mouseAxes;
	private FasterList<string> joystickAxes;
	private FasterList<string> mouseButtons;
	private FasterList<string> joystickButtons;

	public void Show(Action<int, int, InputAssignmentButton.AssignmentSlot> clicked, Action<int, int, InputAssignmentButton.AssignmentSlot, string> renamed)
	{
		onAssignmentClicked = clicked;
		onAssignmentRenamed = renamed;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeInHierarchy;
	}

	public void Populate(Dictionary<int, ItemGroup2> categories, FasterList<string> mouseAxes, FasterList<string> joystickAxes, FasterList<string> mouseButtons, FasterList<string> joystickButtons)
	{
		this.categories = categories;
		this.mouseAxes = mouseAxes;
		this.joystickAxes = joystickAxes;
		this.mouseButtons = mouseButtons;
		this.joystickButtons = joystickButtons;
	}

	public void SetPressAnyKeyDialogActive(bool active)
	{
		pressAnyKeyDialog.SetActive(active);
	}
}
