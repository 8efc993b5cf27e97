/*
 * Hud state for the settings screen, whose fixed answers put the top bar off screen, allow only
 * the Esc shortcut and show only the first hud. GetSyncState shows the view and notifies shown
 * listeners, IsOwner hides it, and IsSynced reports whether the view is active.
 */
using System;

sealed class SettingsScreenComponent : IHudState, Svelto.ES.Legacy.IComponent
{
    public Mothership.SettingsScreen SettingsView;

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.SettingsScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsFirstHudVisible()
    {
        return true;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool value)
    {
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public ScreenLayer GetScreenLayer()
    {
        return default(ScreenLayer);
    }

    public void AddShownListener(Action listener)
    {
        _onShown += listener;
    }

    public void RemoveShownListener(Action listener)
    {
        _onShown -= listener;
    }

    public ScreenResult GetSyncState()
    {
        SettingsView.Show();
        // Because the delegate starts as an empty lambda that callers cannot remove, it can be
        // invoked even when no listener has been added.
        _onShown();
        return default(ScreenResult);
    }

    public bool IsOwner()
    {
        SettingsView.Hide();
        return true;
    }

    public bool IsSynced()
    {
        // A missing view counts as not synced instead of throwing.
        if (SettingsView == null)
            return false;

        return SettingsView.IsActive();
    }

    Action _onShown = () => { };
}
