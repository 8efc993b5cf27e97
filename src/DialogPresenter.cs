using System;
using System.Collections;
using Robocraft.GUI.Iteration2;

/// <summary>
/// Shows its dialog view, waits for a choice and hands it on once the dialog is hidden again.
/// </summary>
internal sealed class DialogPresenter : IDialogPresenter
{
	private GenericDialogView view;

	private bool chosen;

	private ConfirmChoice choice;

	public void SetView(GenericDialogView dialogView)
	{
		view = dialogView;
	}

	public IEnumerator LoadAsync(Action<ConfirmChoice> onChoice)
	{
		chosen = false;
		view.gameObject.SetActive(true);
		while (!chosen)
		{
			yield return null;
		}
		view.gameObject.SetActive(false);
		onChoice(choice);
	}

	internal void Choose(ConfirmChoice value)
	{
		choice = value;
		chosen = true;
	}
}
