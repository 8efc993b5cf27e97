/*
 * A HUD state that shows a bundle award dialog. When the HUD asks for its sync state, it creates
 * the dialog from the game object factory if there is none yet, shows it and notifies shown
 * listeners. Clicking the dialog's submit button navigates to the garage. Listeners live in one
 * multicast delegate that is changed through compare-exchange retry loops, and the delegate starts
 * as a shared no-op so it can always be invoked. Framework destruction drops the dialog reference,
 * so the next show builds a fresh one.
 */
using System;
using System.Diagnostics;
using Mothership;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;

sealed class BundleAwardScreen : IHudState, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IComponent
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IGameObjectFactory _gameObjectFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScreenNavigator _router;

    public BundleAwardDialog Dialog;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action _onShown;

    /// <summary>
    /// A shared empty callback, so _onShown starts non-null and the show path can invoke it without
    /// a null check.
    /// </summary>
    private static Action _doNothingCallback;

    public BundleAwardScreen()
    {
        if (_doNothingCallback == null)
        {
            _doNothingCallback = new Action(DoNothing);
        }

        _onShown = _doNothingCallback;
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    [InjectAttribute]
    internal IGameObjectFactory GameObjectFactory
    {
        private get { return _gameObjectFactory; }
        set { _gameObjectFactory = value; }
    }

    [InjectAttribute]
    internal ScreenNavigator Router
    {
        private get { return _router; }
        set { _router = value; }
    }

    /// <summary>
    /// Combines the listener with the current delegate and publishes the result only if the field
    /// still holds the value it was combined from. If another thread changed the field in between,
    /// CompareExchange returns that newer value and the loop retries from it.
    /// </summary>
    public void AddShownListener(Action listener)
    {
        Action action = _onShown;
        Action action2;
        do
        {
            action2 = action;
            Action value = (Action) Delegate.Combine(action2, listener);
            action =
                System.Threading.Interlocked.CompareExchange<Action>(ref this._onShown, value, action);
        } while ((object) action != (object) action2);
    }

    /// <summary>
    /// Same retry loop with Delegate.Remove; removing a listener that was never added leaves the
    /// delegate as it was.
    /// </summary>
    public void RemoveShownListener(Action listener)
    {
        Action action = _onShown;
        Action action2;
        do
        {
            action2 = action;
            Action value = (Action) Delegate.Remove(action2, listener);
            action =
                System.Threading.Interlocked.CompareExchange<Action>(ref this._onShown, value, action);
        } while ((object) action != (object) action2);
    }

    GuiScreens IHudState.GetGuiScreen()
    {
        return GuiScreens.BundleAwardDialog;
    }

    TopBarStyle IHudState.GetTopBarStyle()
    {
        return TopBarStyle.TimerHidden;
    }

    ShortCutMode IHudState.GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.Default;
    }

    bool IHudState.IsFirstHudVisible()
    {
        return false;
    }

    bool IHudState.IsSecondHudVisible()
    {
        return false;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Dialog = null;
    }

    ScreenResult IHudState.GetSyncState()
    {
        if (Dialog == null)
        {
            // Built lazily here on first show, or again after OnFrameworkDestroyed has cleared the
            // reference.
            Dialog = GameObjectFactory.Build(StringLookup.Lookup(1458704947))
                .GetComponent<BundleAwardDialog>();
        }

        Dialog.Show();
        _onShown();
        return ScreenResult.None;
    }

    /// <summary>
    /// Hides the dialog as a side effect and always returns true; ShowBundles calls it for the
    /// hide.
    /// </summary>
    public bool IsOwner()
    {
        Dialog.Hide();
        return true;
    }

    public void SetOwner(bool visible)
    {
    }

    /// <summary>
    /// Reports false until a dialog exists; after that it follows the dialog component's enabled
    /// flag.
    /// </summary>
    public bool IsSynced()
    {
        if (Dialog == null)
        {
            return false;
        }

        return Dialog.enabled;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
    }

    /// <summary>
    /// Each call adds another click handler to the submit button, so binding the same dialog twice
    /// runs OnSubmitClicked twice per click.
    /// </summary>
    public void BindDialog(BundleAwardDialog dialog)
    {
        Dialog = dialog;
        dialog.Submit.onClick.Add(new EventDelegate(OnSubmitClicked));
    }

    /// <summary>
    /// Creates the dialog if needed and hides it through IsOwner before replacing the text, so the
    /// new text is in place when the dialog is next shown.
    /// </summary>
    public void ShowBundles(string bundles)
    {
        if (Dialog == null)
        {
            Dialog = GameObjectFactory.Build(StringLookup.Lookup(1458704947))
                .GetComponent<BundleAwardDialog>();
        }

        IsOwner();
        Dialog.Bundles.text = bundles;
    }

    void OnSubmitClicked()
    {
        Router.ShowScreen(GuiScreens.Garage);
    }

    private static void DoNothing()
    {
    }
}
