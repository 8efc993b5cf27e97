// Stand-in for the view of the web payment page: no payment service runs here, so the page in its
// browser never reaches the return address and a purchase made through it stays unpaid.
using System;
using UnityEngine;

/// <summary>
/// The view that holds the payment page's browser: its background, shown see-through while the
/// page loads, and its close button.
/// </summary>
internal sealed class XsollaEmbeddedView : MonoBehaviour
{
	public event Action CloseButtonClicked = delegate
	{
	};

	public bool backgroundOpaque { get; private set; }

	public void SetBackgroundTransparent()
	{
		backgroundOpaque = false;
	}

	public void SetBackgroundOpaque()
	{
		backgroundOpaque = true;
	}

	/// <summary>
	/// The close button's click handler.
	/// </summary>
	public void OnCloseButtonClicked()
	{
		CloseButtonClicked();
	}
}
