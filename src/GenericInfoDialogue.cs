using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The info dialogue of a scene: its labels, buttons and the holder that shows them. Opening
/// and closing go through an InfoDialogueController, which lays the buttons out. It hands itself to
/// the info dialog's screen, which opens it.
/// </summary>
internal sealed class GenericInfoDialogue : MonoBehaviour, IInitialize
{
	public UILabel title;

	public UILabel bodyText;

	public UILabel okButtonText;

	public UILabel cancelButtonText;

	public DialogueButton okButton;

	public DialogueButton cancelButton;

	public UIWidget okButtonHighlight;

	public GameObject graphicHolder;

	private InfoDialogueController controller;

	[Inject]
	internal InfoDialogComponent Screen { private get; set; }

	public void OnDependenciesInjected()
	{
		Screen.SetDialog(this);
	}

	public bool isOpen
	{
		get
		{
			return this.controller != null && this.controller.IsVisible();
		}
	}

	public void Open(DialogOptions options)
	{
		this.GetController().Show(options);
	}

	public void Close()
	{
		this.GetController().Hide();
	}

	private InfoDialogueController GetController()
	{
		// Built on first use, so the controller captures the layout the scene gave the buttons.
		if (this.controller == null)
		{
			this.controller = new InfoDialogueController(this);
		}
		return this.controller;
	}
}
