using System;
using UnityEngine;

/// <summary>
/// A dialogue button: a click runs the action that the dialogue's controller set last.
/// </summary>
internal sealed class DialogueButton : MonoBehaviour
{
	public Action onClicked;

	private void OnClick()
	{
		if (this.onClicked != null)
		{
			this.onClicked();
		}
	}
}
