/*
 * Shows a maintenance message and runs the exit callback when a QuitGame button signal arrives
 * through the chain. Awake unlocks and shows the cursor so the dialog can be clicked. A missing
 * body label is logged, not thrown.
 */
using System;
using Svelto.SignalChain;
using UnityEngine;
using Utility;

internal sealed class MaintenanceDialog : MonoBehaviour, IChainListener
{
	public UILabel bodyText;

	private Action _callback;

	private void Awake()
	{
		if (bodyText == null)
		{
			Utility.Console.LogException(new Exception(StringLookup.Lookup(1458701906)));
		}
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
	}

	internal void SetBodyText(string text)
	{
		bodyText.text = text;
	}

	public void Listen(object data)
	{
		ParseMessage(data);
	}

	private void ParseMessage(object data)
	{
		if (data is ButtonType)
		{
			ButtonType buttonType = (ButtonType)data;
			if (buttonType == ButtonType.QuitGame)
			{
				// SetButtonCallback must be called first, because the callback is invoked without
				// a null check. Other button types are ignored.
				_callback();
			}
		}
	}

	internal void SetButtonCallback(Action onExit)
	{
		_callback = onExit;
	}
}
