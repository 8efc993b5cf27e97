/*
 * Shows an embedded browser panel for payment. SetLabel shows a loading indicator, reveals the
 * view and sends a login request. When that request returns a URL, OnPaymentUrlReceived loads it,
 * attaches browser handlers and starts a poll that records whether the browser reached a
 * particular URL. ShowPanel tears the session down: it passes that flag to the
 * PurchaseSynchronizer, hides the view, blanks the browser, detaches handlers and stops the
 * request routine. Load, fetch and certificate failures, and failed requests, raise
 * backButtonClicked and show an error dialog.
 */
using Mothership;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;
using System;
using System.Collections;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

internal sealed class XsollaPaymentView : IPaymentView
{
	/// <summary>
	/// Reset for each received URL and, once set, stays true until the next one arrives.
	/// </summary>
	private bool hasReachedReturnUrl;

	private ITaskRoutine paymentRoutine;

	private XsollaEmbeddedView xsollaView;

	private Browser browser;

	/// <summary>
	/// The empty default delegate lets the event be invoked without a null check, even when nothing
	/// has subscribed.
	/// </summary>
	public event Action backButtonClicked = delegate
	{
	};

	public void Subscribe(Action callback)
	{
		backButtonClicked += callback;
	}

	public void Unsubscribe(Action callback)
	{
		backButtonClicked -= callback;
	}

	public XsollaPaymentView(GameObject root)
	{
		xsollaView = root.GetComponentInChildren<XsollaEmbeddedView>();
		// The wrapper lambda is what is subscribed here, so removing backButtonClicked in
		// ShowPanel does not detach it.
		xsollaView.CloseButtonClicked += delegate
		{
			backButtonClicked();
		};
		browser = xsollaView.GetComponentInChildren<Browser>();
	}

	[Inject]
	public PurchaseSynchronizer purchaseSynchronizer
	{
		private get;
		set;
	}

	[Inject]
	public IGameObjectFactory factory
	{
		private get;
		set;
	}

	[Inject]
	internal LoadingScreenController loadingIndicator
	{
		private get;
		set;
	}

	void IPaymentView.SetLabel(string b)
	{
		ShowLoadingIndicator();
		xsollaView.SetBackgroundTransparent();
		xsollaView.gameObject.SetActive(value: true);
		bool isSteamReady = SteamInitializer.GetInstance().IsSteamReady();
		LoginRequestBuilder requestBuilder = new LoginRequestBuilder();
		string username = Authentication.User.Instance().Username;
		// Steam id 0 is sent when Steam is not ready.
		ulong steamId = isSteamReady ? Steamworks.SteamUser.GetSteamID().m_SteamID : 0uL;
		paymentRoutine = requestBuilder.Send(username, isSteamReady, steamId, Authentication.User.Instance().UserBuildNo, b, OnPaymentUrlReceived, OnRequestFailed);
	}

	private IEnumerator WaitForClose()
	{
		// The poll ends once ShowPanel deactivates the view.
		while (xsollaView.gameObject.activeSelf)
		{
			if (browser.Url.Contains(StringLookup.Lookup(1458727145)))
			{
				hasReachedReturnUrl = true;
			}
			yield return null;
		}
	}

	private void OnBrowserLoaded(JSONNode A_0)
	{
		xsollaView.SetBackgroundOpaque();
	}

	private void OnFetchError(JSONNode A_0)
	{
		ShowError(string.Format(StringLookup.Lookup(1458727134), A_0.AsJSON));
	}

	private void OnCertError(JSONNode A_0)
	{
		ShowError(string.Format(StringLookup.Lookup(1458727111), A_0.AsJSON));
	}

	private void ShowError(string A_0)
	{
		// Invoked first, so every error path notifies the same listeners as the close button.
		backButtonClicked();
		string value;
		// A non-empty message is itself looked up as a string table key; an empty one falls back
		// to a default key.
		if (A_0 != string.Empty)
		{
			value = A_0;
		}
		else
		{
			value = StringLookup.Lookup(1458726957);
		}
		ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458726922)), StringTableBase<StringTable>.Instance.GetString(value)), A_0, true);
	}

	void IPaymentView.ShowPanel()
	{
		// Passes whether the return URL was seen during this session, before the view is hidden.
		purchaseSynchronizer.BeginRetry(hasReachedReturnUrl);
		xsollaView.gameObject.SetActive(value: false);
		browser.LoadHTML(StringLookup.Lookup(1458727016), null);
		xsollaView.CloseButtonClicked -= backButtonClicked;
		browser.onLoad -= OnBrowserLoaded;
		browser.onFetchError -= OnFetchError;
		browser.onCertError -= OnCertError;
		HideLoadingIndicator();
		// Assumes SetLabel has run and set the routine; ShowPanel before SetLabel would throw
		// here.
		paymentRoutine.Stop();
	}

	bool IPaymentView.IsVisible()
	{
		return xsollaView.gameObject.activeSelf;
	}

	private void ShowLoadingIndicator()
	{
		loadingIndicator.Show(StringLookup.Lookup(1458727002), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458726989)), false);
	}

	private void HideLoadingIndicator()
	{
		loadingIndicator.Hide(StringLookup.Lookup(1458727002));
	}

	private void OnPaymentUrlReceived(string A_0, string A_1)
	{
		Utility.Console.Log(StringLookup.Lookup(1458727863));
		hasReachedReturnUrl = false;
		browser.LoadURL(A_1, true);
		// Handlers are attached only after a URL arrives and are detached in ShowPanel, keeping
		// one subscription per session.
		browser.onLoad += OnBrowserLoaded;
		browser.onFetchError += OnFetchError;
		browser.onCertError += OnCertError;
		TaskRunner.Instance.Run(WaitForClose);
	}

	private void OnRequestFailed(Exception A_0)
	{
		ShowError(A_0.Message);
	}
}
