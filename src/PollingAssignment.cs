using System;
using Rewired;
using UnityEngine;

/// <summary>
/// Waits for the player to press an element of one kind of controller, for binding it to an
/// action: PollInput is called once a frame until it finds one; the pressed element is then read
/// with aecz, and the modifier keys held with it with aecy. Modifier keys alone are not taken.
/// </summary>
internal sealed class PollingAssignment
{
	private readonly ControllerType _controllerType;

	private ControllerPollingInfo _pollingInfo;

	public PollingAssignment(ControllerType controllerType)
	{
		_controllerType = controllerType;
	}

	/// <summary>
	/// Keys and mouse buttons are polled; joysticks have no buttons to poll here.
	/// </summary>
	public bool PollInput()
	{
		if (_controllerType == ControllerType.Joystick)
		{
			return false;
		}
		bool mouse = _controllerType == ControllerType.Mouse;
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
		{
			if (key == KeyCode.None || IsModifier(key) || IsMouseButton(key) != mouse || !Input.GetKeyDown(key))
			{
				continue;
			}
			_pollingInfo = new ControllerPollingInfo
			{
				success = true,
				controllerType = _controllerType,
				elementType = ControllerElementType.Button,
				elementIdentifierId = mouse ? key - KeyCode.Mouse0 : (int)key,
				axisPole = Pole.Positive,
				keyboardKey = mouse ? KeyCode.None : key
			};
			return true;
		}
		return false;
	}

	public ControllerPollingInfo aecz()
	{
		return _pollingInfo;
	}

	public ModifierKeyFlags aecy()
	{
		return ModifierKeyFlags.None;
	}

	private static bool IsMouseButton(KeyCode key)
	{
		return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6;
	}

	private static bool IsModifier(KeyCode key)
	{
		return key >= KeyCode.RightShift && key <= KeyCode.AltGr;
	}
}
