/*
 * Shows and hides a GenericInfoDialogue, filling the title, body and button texts from
 * DialogOptions and wiring the OK and cancel click handlers. The constructor captures the OK
 * button's starting local position and the highlight's right-anchor offset once, and every Show
 * reuses them. With no detail text, the cancel button is hidden and OK moves to x = 0; otherwise
 * both buttons show, with OK at its captured place. isVisible mirrors the last Show or Hide call.
 */
using System.Diagnostics;
using Mothership;
using UnityEngine;

internal sealed class InfoDialogueController
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isVisible;

	private Vector3 centeredButtonPosition;

	private Vector3 defaultButtonPosition;

	private float highlightRightOffset;

	private GenericInfoDialogue dialogue;

	public InfoDialogueController(GenericInfoDialogue _genericInfoDialgue)
	{
		this.dialogue = _genericInfoDialgue;
		this.defaultButtonPosition = this.dialogue.okButton.transform.localPosition;
		// Captured before any Show call changes the anchor, so the two-button layout can restore
		// the original offset each time.
		this.highlightRightOffset = this.dialogue.okButtonHighlight.rightAnchor.absolute;
	}

	public bool IsVisible()
	{
		return this.isVisible;
	}

	private void SetVisible(bool value)
	{
		this.isVisible = value;
	}

	public void Show(DialogOptions data)
	{
		this.dialogue.graphicHolder.SetActive(true);
		this.SetVisible(true);
		this.dialogue.title.text = StringLookup.Lookup(1458756935) + data.GetTitle();
		this.dialogue.bodyText.text = data.GetMessage();
		this.dialogue.okButtonText.text = data.GetButtonText();
		this.centeredButtonPosition = this.defaultButtonPosition;
		// Keeps the captured y and z and zeroes only x. For example, a default position of (120,
		// -40, 0) centres to (0, -40, 0).
		this.centeredButtonPosition.x = 0f;
		bool flag = true;
		// Null and empty detail both count as no detail. With a detail of "", OK is centred and
		// the highlight's right anchor is set with offset 0.
		if (data.GetDetail() == null || data.GetDetail().CompareTo(string.Empty) == 0)
		{
			this.dialogue.okButton.transform.localPosition = this.centeredButtonPosition;
			this.dialogue.okButtonHighlight.rightAnchor.Set(1f, 0f);
			flag = false;
		}
		else
		{
			this.dialogue.okButton.transform.localPosition = this.defaultButtonPosition;
			this.dialogue.cancelButtonText.text = data.GetDetail();
			this.dialogue.okButtonHighlight.rightAnchor.Set(1f, this.highlightRightOffset);
		}
		this.dialogue.cancelButton.enabled = flag;
		this.dialogue.cancelButton.gameObject.SetActive(flag);
		// Handlers are assigned even when the cancel button is hidden, replacing those set by the
		// previous Show.
		this.dialogue.okButton.onClicked = data.GetOnConfirm();
		this.dialogue.cancelButton.onClicked = data.GetOnCancel();
	}

	public void Hide()
	{
		this.dialogue.graphicHolder.SetActive(false);
		this.SetVisible(false);
	}
}
