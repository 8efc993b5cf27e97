using System;
using UnityEngine;

/// <summary>
/// A button of the controls screen that assigns an input to an action, in the primary slot (the
/// keyboard and mouse) or for a joystick: a click tells the screen which one.
/// </summary>
internal class InputAssignmentButton : MonoBehaviour
{
	public enum AssignmentSlot
	{
		Keyboard,
		Mouse,
		Joystick,
		Primary = Keyboard
	}

	public int categoryIndex;

	public int actionIndex;

	public AssignmentSlot slot;

	public Action<int, int, AssignmentSlot> clicked;

	private void OnClick()
	{
		clicked(categoryIndex, actionIndex, slot);
	}
}
