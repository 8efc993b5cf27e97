/*
 * Backs the Info HUD screen with a generic info dialog. Show stores the options and asks the
 * screen service to show this screen; the screen flow then calls GetSyncState, which opens the
 * dialog and keeps the screen pending until a button hides it. SetDialog must be called before
 * GetSyncState, IsOwner or IsSynced can report or close anything.
 */
using Mothership;
using Svelto.ES.Legacy;
using Svelto.IoC;

sealed class InfoDialogComponent : IHudState, IComponent
{
	[Inject]
	internal GuiScreenService ShortcutManager
	{
		private get;
		set;
	}

	GenericInfoDialogue _dialogue;
	DialogOptions _options;

	internal void SetDialog(GenericInfoDialogue dialogue)
	{
		_dialogue = dialogue;
	}

	/// <summary>
	/// When options were set by Show, the dialog opens and completion is deferred; otherwise the
	/// screen completes at once. Either button closes the screen before its action runs.
	/// </summary>
	public ScreenResult GetSyncState()
	{
		if (_options != null)
		{
			_dialogue.Open(_options);
			System.Action close = () => ShortcutManager.HideCurrentScreen();
			// Putting close first in the delegate chain makes the screen hide before the button's
			// existing handlers run.
			_dialogue.okButton.onClicked = close + _dialogue.okButton.onClicked;
			_dialogue.cancelButton.onClicked = close + _dialogue.cancelButton.onClicked;
			return ScreenResult.DeferCompletion;
		}
		return ScreenResult.Completed;
	}

	/// <summary>
	/// Closes the dialog every time and always agrees.
	/// </summary>
	public bool IsOwner()
	{
		_dialogue.Close();

		return true;
	}

	/// <summary>
	/// Stays false until a dialog has been set and reports whether it is open.
	/// </summary>
	public bool IsSynced()
	{
		if (_dialogue == null)
			return false;

		return _dialogue.isOpen;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.Info;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.None;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.NoKeyboardInputAllowed;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public void SetOwner(bool toClose)
	{
	}

	public void Show(DialogOptions options)
	{
		_options = options;
		ShortcutManager.ShowScreen(GuiScreens.Info);
	}
}
