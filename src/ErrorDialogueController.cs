/*
 * Drives a generic error dialogue. The constructor records the OK button's original position,
 * highlight right anchor and collider size. Show fills in the texts and callbacks and picks a
 * layout, and Hide conceals the dialogue and restores the collider size. When the options carry no
 * detail text, only the OK button is shown, centred and with a doubled collider; otherwise a
 * second button shows the detail text.
 */
using Mothership;
using System;
using System.CodeDom.Compiler;
using UnityEngine;

internal sealed class ErrorDialogueController
{
	/// <summary>
	/// Captures layout values once, so every later Show can rebuild either layout from the
	/// originals.
	/// </summary>
	public ErrorDialogueController(GenericErrorDialogue dialogue)
	{
		this.dialogue = dialogue;
		this.okButtonPosition = this.dialogue.okButton.transform.position;
		this.okHighlightRightAnchor = this.dialogue.okButtonHighlight.rightAnchor.absolute;
		this.okCollider = this.dialogue.okButton.GetComponent<BoxCollider>();
		this.okColliderSize = this.okCollider.size;
	}

	public bool IsDialogOpen()
	{
		return this.isDialogOpen;
	}

	private void SetDialogOpen(bool open)
	{
		this.isDialogOpen = open;
	}

	public void Show(DialogOptions options)
	{
		this.SetDialogOpen(true);
		this.dialogue.title.text = StringLookup.Lookup(1458756935) + options.GetTitle();
		string text = StringUtil.Wrap(options.GetMessage(), 50, 256);
		this.dialogue.bodyText.text = text;
		this.dialogue.okButtonText.text = options.GetButtonText();
		this.centredOkPosition = this.okButtonPosition;
		this.centredOkPosition.x = 0f;
		bool showCancel = true;
		// A null or empty detail selects the single centred button layout.
		bool noDetail = options.GetDetail() == null || options.GetDetail().CompareTo(string.Empty) == 0;
		if (noDetail)
		{
			// Doubled from the saved size, not the current one, so repeated Show calls do not keep
			// growing it.
			this.okCollider.size = this.okColliderSize * 2f;
			this.dialogue.okButton.transform.position = this.centredOkPosition;
			this.okCollider.center = this.centredOkPosition;
			this.dialogue.okButtonHighlight.rightAnchor.Set(1f, 0f);
			showCancel = false;
		}
		else
		{
			this.dialogue.okButton.transform.position = this.okButtonPosition;
			// The detail text becomes the label of the second button.
			this.dialogue.cancelButtonText.text = options.GetDetail();
			this.dialogue.okButtonHighlight.rightAnchor.Set(1f, this.okHighlightRightAnchor);
		}
		this.dialogue.cancelButton.enabled = showCancel;
		this.dialogue.cancelButton.gameObject.SetActive(showCancel);
		this.dialogue.okButton.onClicked = options.GetOnConfirm();
		this.dialogue.cancelButton.onClicked = options.GetOnCancel();
		this.dialogue.graphicHolder.SetActive(true);
	}

	public void Hide()
	{
		this.dialogue.graphicHolder.SetActive(false);
		this.okCollider.size = this.okColliderSize;
		this.SetDialogOpen(false);
	}

	private bool isDialogOpen;

	private Vector3 centredOkPosition;

	private Vector3 okButtonPosition;

	private Vector3 okColliderSize;

	private float okHighlightRightAnchor;

	private GenericErrorDialogue dialogue;

	private BoxCollider okCollider;
}
