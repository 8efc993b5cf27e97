using System;
using System.Diagnostics;

internal sealed class DialogOptions
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string title;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string message;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string buttonText;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string detail;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action onConfirm;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action onCancel;

	public DialogOptions()
	{
	}

	/// <summary>
	/// The fourth argument is stored as the detail text and the last callback as the cancel action.
	/// The third argument and its callback become the button text and the confirm action.
	/// </summary>
	public DialogOptions(string headlineText, string messageText, string negativeBtnText, string positiveBtnText, Action negativeClickEvent, Action positiveClickEvent)
		: this(headlineText, messageText, negativeBtnText, negativeClickEvent)
	{
		SetDetail(positiveBtnText);
		SetOnCancel(positiveClickEvent);
	}

	public DialogOptions(string headlineText, string messageText, string negativeBtnText, Action negativeClickEvent)
		: this(headlineText, messageText, negativeBtnText)
	{
		SetOnConfirm(negativeClickEvent);
	}

	public DialogOptions(string headlineText, string messageText, string negativeBtnText)
		: this(headlineText, messageText)
	{
		SetButtonText(negativeBtnText);
	}

	/// <summary>
	/// The base constructor sets a localized default button label and clears detail and cancel.
	/// Longer overloads then overwrite these through the chain.
	/// </summary>
	public DialogOptions(string headlineText, string messageText)
	{
		SetTitle(headlineText);
		SetMessage(messageText);
		SetButtonText(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)));
		SetDetail(null);
		SetOnCancel(null);
	}

	public string GetTitle()
	{
		return title;
	}

	private void SetTitle(string value)
	{
		title = value;
	}

	public string GetMessage()
	{
		return message;
	}

	private void SetMessage(string value)
	{
		message = value;
	}

	public string GetButtonText()
	{
		return buttonText;
	}

	private void SetButtonText(string value)
	{
		buttonText = value;
	}

	public string GetDetail()
	{
		return detail;
	}

	private void SetDetail(string value)
	{
		detail = value;
	}

	public Action GetOnConfirm()
	{
		return onConfirm;
	}

	private void SetOnConfirm(Action value)
	{
		onConfirm = value;
	}

	public Action GetOnCancel()
	{
		return onCancel;
	}

	private void SetOnCancel(Action value)
	{
		onCancel = value;
	}
}
