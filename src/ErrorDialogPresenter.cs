/*
 * Shows a single generic error dialog and blocks keyboard shortcuts while it is open. Because the
 * flag is static, calls made while any dialog is showing are ignored rather than queued. Clicking
 * the button clears the flag, closes and destroys the dialog, restores the current shortcut mode
 * and then runs the caller's callback.
 */
using System;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

sealed class ErrorDialogPresenter
{
	[Inject]
	internal GuiScreenService ShortcutManager { private get; set; }

	[Inject]
	internal IGameObjectFactory GameObjectFactory { get; set; }

	static bool alreadyShown;

	public void ShowErrorDialog(string title, string message, Action onClick)
	{
		if (!alreadyShown)
		{
			alreadyShown = true;

			GenericErrorDialogue error = GameObjectFactory.Build(StringLookup.Lookup(1458748568)).GetComponent<GenericErrorDialogue>();

			DialogOptions model = new DialogOptions(title, message, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), delegate()
			{
				ErrorDialogPresenter.alreadyShown = false;
				error.Close();
				ShortcutManager.ApplyCurrentShortCutMode();
				GameObject.Destroy(error.gameObject);
				onClick();
			});

			ShortcutManager.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);

			error.Open(model);
		}
	}
}
