using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The screen where a promotion code is typed: a submitted code goes to its controller, and a
/// code that was taken is confirmed on a panel whose close runs what follows.
/// </summary>
internal sealed class EnterCodeScreen : MonoBehaviour, IInitialize
{
	public UIInput codeInput;

	public GameObject confirmationPanel;

	public UILabel confirmationLabel;

	private Action onConfirmationClosed;

	[Inject]
	internal EnterCodeScreenController Controller { private get; set; }

	public void OnDependenciesInjected()
	{
		Controller.Screen = this;
		EventDelegate.Add(codeInput.onSubmit, new EventDelegate.Callback(OnCodeSubmitted));
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	public void Confirm(Action onClosed, string subtitle)
	{
		onConfirmationClosed = onClosed;
		confirmationLabel.text = subtitle;
		confirmationPanel.SetActive(true);
	}

	public void CloseConfirmation()
	{
		confirmationPanel.SetActive(false);
		if (onConfirmationClosed != null)
		{
			onConfirmationClosed();
		}
	}

	private void OnCodeSubmitted()
	{
		Controller.SubmitCode(codeInput.value);
	}
}
