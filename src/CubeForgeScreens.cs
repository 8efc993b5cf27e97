/*
 * Keeps one registered screen per screen type in a two-slot array and remembers the screen shown
 * last, so it can later be hidden or checked for activity.
 */
using Mothership.Forge;
using UnityEngine;

internal sealed class CubeForgeScreens
{
    private readonly CubeForge[] screens;

    private CubeForge currentScreen;

    public CubeForgeScreens()
    {
        this.screens = new CubeForge[2];
    }

    internal void ShowScreen(ScreenType screenType)
    {
        // The screen type indexes the array directly, so it must lie in 0–1 and must already be
        // registered, or Show is called on null.
        this.currentScreen = this.screens[(int)screenType];
        this.currentScreen.Show();
    }

    internal void HideCurrentScreen()
    {
        this.currentScreen.Hide();
    }

    internal bool IsCurrentScreenActive()
    {
        if (this.currentScreen != null)
        {
            return this.currentScreen.IsActive();
        }
        return false;
    }

    internal void RegisterScreen(ScreenType screenType, CubeForge screen)
    {
        this.screens[(int)screenType] = screen;
    }
}
