/*
 * Runs the HUD screen where a player types a promotion code. Showing the screen raises the shown
 * event. SubmitCode sends the code to the promotion claimer with success and failure callbacks,
 * and puts up a loading overlay until either callback runs. On success the screen shows a
 * confirmation. Closing that confirmation parses the JSON message from the result and passes it to
 * the startup dialog task. Both callbacks destroy the overlay.
 */
using System.Collections.Generic;
using RoboCraft.MiniJSON;
using UnityEngine;

internal sealed class EnterCodeScreenController : IHudState, Svelto.ES.Legacy.IComponent
{
    public EnterCodeScreen Screen;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private Svelto.Factories.IGameObjectFactory factory;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private PromotionClaimer codes;

    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private GameStartupTask dialogs;

    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check even with no
    /// listeners.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
    private System.Action shown = delegate
    {
    };

    /// <summary>
    /// Holds the overlay built by ShowLoadingScreen; null, or a destroyed object, means none is
    /// shown.
    /// </summary>
    private UnityEngine.GameObject loadingScreen;
    [Svelto.IoC.InjectAttribute]
    public Svelto.Factories.IGameObjectFactory Factory
    {
        private get
        {
            return factory;
        }

        set
        {
            factory = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public PromotionClaimer Codes
    {
        private get
        {
            return codes;
        }

        set
        {
            codes = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public GameStartupTask Dialogs
    {
        private get
        {
            return dialogs;
        }

        set
        {
            dialogs = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GuiScreens GetGuiScreen() => GuiScreens.EnterCodeScreen;

    [System.Runtime.CompilerServices.SpecialName]
    public TopBarStyle GetTopBarStyle() => TopBarStyle.OffScreen;

    [System.Runtime.CompilerServices.SpecialName]
    public ShortCutMode GetShortCutMode() => ShortCutMode.OnlyEsc;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFirstHudVisible() => true;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSecondHudVisible() => false;

    public void SetOwner(bool a)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsThirdHudVisible() => false;

    [System.Runtime.CompilerServices.SpecialName]
    public ScreenLayer GetScreenLayer() => ScreenLayer.NotSpecified;

    /// <summary>
    /// Lock-free add: it retries the compare-exchange until no other thread has replaced the
    /// delegate between the read and the swap.
    /// </summary>
    public void AddShownListener(System.Action a)
    {
        System.Action obj = shown;

        while (true)
        {
            System.Action obj2 = obj;
            System.Action value = (System.Action)System.Delegate.Combine(obj2, a);
            obj = System.Threading.Interlocked.CompareExchange(ref shown, value, obj2);
            if (object.ReferenceEquals(obj, obj2))
            {
                break;
            }
        }
    }

    public void RemoveShownListener(System.Action a)
    {
        System.Action obj = shown;

        while (true)
        {
            System.Action obj2 = obj;
            System.Action value = (System.Action)System.Delegate.Remove(obj2, a);
            obj = System.Threading.Interlocked.CompareExchange(ref shown, value, obj2);
            if (object.ReferenceEquals(obj, obj2))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Shows the screen and then raises shown, so listeners run with the screen already visible.
    /// </summary>
    public ScreenResult GetSyncState()
    {
        Screen.Show();
        shown();
        return ScreenResult.A;
    }

    /// <summary>
    /// Hides the screen and always returns true.
    /// </summary>
    public bool IsOwner()
    {
        Screen.Hide();
        return true;
    }

    /// <summary>
    /// False while no screen is attached; otherwise reflects whether the screen object is active.
    /// </summary>
    public bool IsSynced()
    {
        if (Screen == null)
        {
            return false;
        }

        return Screen.IsActive();
    }

    /// <summary>
    /// The request goes out before the overlay is built. Afterwards any focused text input is
    /// deselected, so the typed code stops receiving keystrokes.
    /// </summary>
    public void SubmitCode(string a)
    {
        Codes.RequestPromotion(a, OnCodeConfirmed, OnCodeFailed);
        ShowLoadingScreen();
        if (UICamera.selectedObject != null)
        {
            UIInput component = UICamera.selectedObject.GetComponent<UIInput>();
            if (component != null)
            {
                component.isSelected = false;
                UICamera.selectedObject = null;
            }
        }
    }

    /// <summary>
    /// Hides the overlay and then shows a confirmation with the result's subtitle. The message is
    /// parsed only when the confirmation's callback runs, not when the code is confirmed.
    /// </summary>
    private void OnCodeConfirmed(CodeValidationResult a)
    {
        HideLoadingScreen();
        Screen.Confirm(delegate
        {
            // If the message is not a JSON object, the as cast yields null, and null is what
            // RunStartup receives.
            Dictionary<string, object> data = Json.Deserialize(a.GetMessage()) as Dictionary<string, object>;
            Dialogs.RunStartup(data, delegate {});
        }, a.GetSubtitle());
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458737982), Fabric.EventAction.PlaySound, null, Screen.gameObject);
    }

    private void OnCodeFailed()
    {
        HideLoadingScreen();
    }

    /// <summary>
    /// Builds the overlay only if none exists, so repeated submissions do not stack overlays.
    /// </summary>
    private void ShowLoadingScreen()
    {
        if (loadingScreen == null)
        {
            loadingScreen = Factory.Build(StringLookup.Lookup(1458754814));
            loadingScreen.name = StringLookup.Lookup(1458754779);
            loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754758));
            loadingScreen.SetActive(value: true);
        }
    }

    private void HideLoadingScreen()
    {
        // Unity's overloaded truth test is false for a destroyed object, so a second hide does
        // nothing, and the next ShowLoadingScreen sees the field as null and builds a new overlay.
        if (loadingScreen)
        {
            UnityEngine.Object.Destroy(loadingScreen);
        }
    }
}
