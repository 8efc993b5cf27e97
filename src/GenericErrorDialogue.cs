using UnityEngine;

/// <summary>
/// The error dialogue of a scene: its labels, buttons and the holder that shows them. Opening
/// and closing go through an ErrorDialogueController, which lays the buttons out.
/// </summary>
internal sealed class GenericErrorDialogue : MonoBehaviour
{
	public UILabel title;

	public UILabel bodyText;

	public UILabel okButtonText;

	public UILabel cancelButtonText;

	public DialogueButton okButton;

	public DialogueButton cancelButton;

	public UIWidget okButtonHighlight;

	public GameObject graphicHolder;

	private ErrorDialogueController controller;

	public bool isOpen
	{
		get
		{
			return this.controller != null && this.controller.IsDialogOpen();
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

	private ErrorDialogueController GetController()
	{
		// Built on first use, so the controller captures the layout the scene gave the buttons.
		if (this.controller == null)
		{
			this.controller = new ErrorDialogueController(this);
		}
		return this.controller;
	}
}
