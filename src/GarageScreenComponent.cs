/*
 * Presents the garage as a HUD screen: fixed answers describe its layout, while entering, leaving
 * and the active state are delegated to the injected GarageMediator. Entering and leaving fire the
 * opened or closed listeners only when the mediator reports success.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class GarageScreenComponent : IHudState, IComponent
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GarageMediator garageModel;

    /// <summary>
    /// Both events start with an empty handler, so they can be raised without a null check even
    /// when no listener is registered.
    /// </summary>
    private event Action onOpened = delegate { };
    private event Action onClosed = delegate { };

    public GarageScreenComponent()
    {
    }

    [Inject]
    internal GarageMediator GarageModel
    {
        private get
        {
            return this.garageModel;
        }
        set
        {
            this.garageModel = value;
        }
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.Garage;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AllShortCuts;
    }

    public bool IsFirstHudVisible()
    {
        return false;
    }

    public bool IsSecondHudVisible()
    {
        return true;
    }

    public void SetOwner(bool value)
    {
        this.GarageModel.SetGarageActive(value);
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public ScreenLayer GetScreenLayer()
    {
        // default(ScreenLayer) is the enum member whose value is 0.
        return default(ScreenLayer);
    }

    public void AddOnOpened(Action listener)
    {
        this.onOpened += listener;
    }

    public void RemoveOnOpened(Action listener)
    {
        this.onOpened -= listener;
    }

    public void AddOnClosed(Action listener)
    {
        this.onClosed += listener;
    }

    public void RemoveOnClosed(Action listener)
    {
        this.onClosed -= listener;
    }

    public ScreenResult GetSyncState()
    {
        ScreenResult result = this.GarageModel.TryEnterGarage();
        // Opened listeners fire only when TryEnterGarage returns the zero result; any other result
        // is returned without raising the event.
        if (result == 0)
        {
            this.onOpened();
        }
        return result;
    }

    public bool IsOwner()
    {
        bool result = this.GarageModel.TryExitGarage();
        if (result)
        {
            this.onClosed();
        }
        return result;
    }

    public bool IsSynced()
    {
        // Returns false rather than throwing while the mediator has not been injected yet.
        return this.GarageModel != null && this.GarageModel.IsGarageActive();
    }
}
