using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The screen that assigns the game's actions to the mouse, keyboard and joystick: the categories
/// of actions with their assignments, the names of the axes and buttons to choose from, and the
/// dialog that waits for a key. A click on an assignment and a renamed assignment go to the
/// presenter through the callbacks that it shows the screen with; the screen hands itself to the
/// presenter, and its buttons (confirm, cancel, reset) go there too. Each keyboard assignment is a
/// row made from the row template: the action's name and its keys.
/// </summary>
internal sealed class ControlsScreen : MonoBehaviour, IInitialize, IChainListener
{
	public GameObject pressAnyKeyDialog;

	public InputAssignmentButton rowTemplate;

	[Inject]
	internal ControlsScreenPresenter Presenter { private get; set; }

	private Action<int, int, InputAssignmentButton.AssignmentSlot> onAssignmentClicked;
	private Action<int, int, InputAssignmentButton.AssignmentSlot, string> onAssignmentRenamed;
	private Dictionary<int, ItemGroup2> categories;
	private FasterList<string> mouseAxes;
	private FasterList<string> joystickAxes;
	private FasterList<string> mouseButtons;
	private FasterList<string> joystickButtons;

	public void OnDependenciesInjected()
	{
		Presenter.Screen = this;
	}

	public void Listen(object message)
	{
		if (message is ButtonType)
			Presenter.HandleButton((ButtonType)message);
	}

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
		foreach (KeyValuePair<int, ItemGroup2> category in categories)
		{
			foreach (KeyValuePair<int, ActionElementBinding> item in category.Value.Items)
			{
				// The rows come in threes, keyboard, mouse and joystick: the keyboard's are shown.
				if (!item.Value.HasControllerMap() || item.Key % 3 != 0)
					continue;
				string name = "Assign" + category.Key + "." + item.Key;
				Transform row = rowTemplate.transform.parent.Find(name);
				if (row == null)
				{
					row = Instantiate(rowTemplate.gameObject, rowTemplate.transform.parent).transform;
					row.name = name;
				}
				InputAssignmentButton button = row.GetComponent<InputAssignmentButton>();
				button.categoryIndex = category.Key;
				button.actionIndex = item.Key;
				button.slot = InputAssignmentButton.AssignmentSlot.Primary;
				button.clicked = onAssignmentClicked;
				row.GetComponent<UILabel>().text = item.Value.GetLocalizedName() + ": " + item.Value.GetElementDisplayName();
				row.gameObject.SetActive(true);
			}
		}
	}

	public void SetPressAnyKeyDialogActive(bool active)
	{
		pressAnyKeyDialog.SetActive(active);
	}
}
