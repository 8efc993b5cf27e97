/*
 * Runs a payment flow in the Steam overlay. SetLabel shows a loading screen and sends a login
 * request carrying the username, build number, item id, Steam readiness and Steam id. It passes
 * OpenOverlayWebPage along, which opens a given URL in the overlay. An overlay-activation callback
 * watches for the overlay closing, which starts a retry on the purchase synchronizer and notifies
 * close listeners. ShowPanel ends the flow by stopping the request routine and hiding the loading
 * screen, and IsVisible reports whether a flow is active. Request failures notify close listeners
 * and show an error dialog.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Steamworks;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class SteamOverlayAuthenticator : IPaymentView
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PurchaseSynchronizer overlayController;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IGameObjectFactory gameObjectFactory;
    /// <summary>
    /// Starts as a no-op delegate, so it is not null when OnOverlayActivated or OnRequestFailed
    /// invoke it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action closeListeners;
    /// <summary>
    /// Created on the first SetLabel and kept afterwards, so later calls do not register another
    /// overlay callback.
    /// </summary>
    private Callback<GameOverlayActivated_t> overlayCallback;
    private bool isActive;
    private GameObject loadingScreen;
    private ITaskRoutine requestRoutine;

    public SteamOverlayAuthenticator()
    {
        this.closeListeners = new Action(SteamOverlayAuthenticator.NoOp);
    }

    [Inject]
    public PurchaseSynchronizer OverlayController
    {
        private get
        {
            return overlayController;
        }
        set
        {
            overlayController = value;
        }
    }

    [Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return gameObjectFactory;
        }
        set
        {
            gameObjectFactory = value;
        }
    }

    public void Subscribe(Action listener)
    {
        Action action = this.closeListeners;
        Action action2;
        do
        {
            action2 = action;
            // Lock-free combine: retries until no other thread has changed the field between the
            // read and the compare-exchange.
            action = Interlocked.CompareExchange<Action>(ref this.closeListeners, (Action)Delegate.Combine(action2, listener), action);
        }
        while (action != action2);
    }

    public void Unsubscribe(Action listener)
    {
        Action action = this.closeListeners;
        Action action2;
        do
        {
            action2 = action;
            action = Interlocked.CompareExchange<Action>(ref this.closeListeners, (Action)Delegate.Remove(action2, listener), action);
        }
        while (action != action2);
    }

    void IPaymentView.SetLabel(string itemId)
    {
        if (this.overlayCallback == null)
        {
            this.overlayCallback = Callback<GameOverlayActivated_t>.Create(new Callback<GameOverlayActivated_t>.DispatchDelegate(this.OnOverlayActivated));
        }
        this.ShowLoadingScreen();
        this.isActive = true;
        bool steamReady = SteamInitializer.GetInstance().IsSteamReady();
        // When Steam is not ready the request still goes out, with the ready flag false and a
        // Steam id of 0.
        ulong steamId = steamReady ? SteamUser.GetSteamID().m_SteamID : 0UL;
        this.requestRoutine = new LoginRequestBuilder().Send(Authentication.User.Instance().Username, steamReady, steamId, Authentication.User.Instance().UserBuildNo, itemId, new Action<string, string>(SteamOverlayAuthenticator.OpenOverlayWebPage), new Action<Exception>(this.OnRequestFailed));
    }

    void IPaymentView.ShowPanel()
    {
        this.isActive = false;
        // Needs a prior SetLabel, which sets both requestRoutine and loadingScreen.
        this.requestRoutine.Stop();
        this.HideLoadingScreen();
    }

    bool IPaymentView.IsVisible()
    {
        return this.isActive;
    }

    private void OnOverlayActivated(GameOverlayActivated_t overlayEvent)
    {
        Utility.Console.Log(StringLookup.Lookup(1458727834) + overlayEvent.m_bActive);
        // m_bActive is 0 when the overlay closes; events for the overlay opening are only logged.
        if (overlayEvent.m_bActive == 0)
        {
            this.OverlayController.BeginRetry(false);
            this.closeListeners();
        }
    }

    private void ShowLoadingScreen()
    {
        // A new loading-screen object is built on every SetLabel, and HideLoadingScreen
        // deactivates only the latest one.
        this.loadingScreen = this.GameObjectFactory.Build(StringLookup.Lookup(1458751991));
        this.loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458726989));
        this.loadingScreen.gameObject.SetActive(true);
    }

    private void HideLoadingScreen()
    {
        this.loadingScreen.gameObject.SetActive(false);
    }

    private static void OpenOverlayWebPage(string title, string url)
    {
        SteamFriends.ActivateGameOverlayToWebPage(url);
    }

    private void OnRequestFailed(Exception exception)
    {
        this.closeListeners();
        string message;
        // An empty exception message falls back to a looked-up default key, and either text is
        // then resolved through the string table as a key.
        if (exception.Message != string.Empty)
        {
            message = exception.Message;
        }
        else
        {
            message = StringLookup.Lookup(1458726957);
        }
        ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458726922)), StringTableBase<StringTable>.Instance.GetString(message)), exception.StackTrace, true);
    }

    private static void NoOp()
    {
    }
}
