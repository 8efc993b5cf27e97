/*
 * Routes input from the cube selector that is currently shown. A cube type choice sets the build
 * cube and then opens build mode, confirms at once, or shows a confirmation prompt. A button press
 * confirms or cancels that prompt. Selectors are stored per ScreenType, so RegisterSelector must
 * run for a type before ShowScreen for it. ShowScreen must run before HideScreen, OnInputReceived
 * or HandleButton, since they use the current selector without a null check. A PlayerPrefs flag
 * stores the player's choice to skip the prompt.
 */
using Mothership.GUI.Inventory;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

sealed class BuildScreenController
{
    ScreenNavigator screenNavigator;

    IHudController hudController;

    ICommandFactory commandFactory;

    CubeSelector currentSelector;

    /// <summary>
    /// Indexed by ScreenType cast to int, so only the first two ScreenType values have a slot; a
    /// larger value throws in RegisterSelector and ShowScreen.
    /// </summary>
    CubeSelector[] selectors = new CubeSelector[2];

    /// <summary>
    /// PlayerPrefs key for the skip flag: 1 means skip, and a missing key reads as 0.
    /// </summary>
    readonly string dontShowAgainKey = StringLookup.Lookup(1458715834);

    [Inject]
    internal ScreenNavigator ScreenNavigator
    {
        private get { return screenNavigator; }
        set { screenNavigator = value; }
    }

    [Inject]
    internal IHudController BuildModeController
    {
        private get { return hudController; }
        set { hudController = value; }
    }

    [Inject]
    internal CubeColorUpdaterRegistry CubeSelection { private get; set; }

    [Inject]
    internal ICommandFactory CommandFactory
    {
        private get { return commandFactory; }
        set { commandFactory = value; }
    }

    internal void ShowScreen(ScreenType screenType)
    {
        // The previous selector is not hidden here, and an unregistered slot gives null, so Show
        // throws.
        currentSelector = selectors[(int)screenType];
        currentSelector.Show();
    }

    internal void HideScreen()
    {
        currentSelector.Hide();
    }

    internal bool IsScreenActive()
    {
        // Before the first ShowScreen call currentSelector is null, so this reports false.
        if (currentSelector != null)
            return currentSelector.IsActive();

        return false;
    }

    internal void RegisterSelector(ScreenType screenType, CubeSelector selector)
    {
        selectors[(int)screenType] = selector;
    }

    internal void OnInputReceived(object input)
    {
        if (input is CubeTypeID)
        {
            // The cube chosen in the selector is the one that build mode places.
            CubeSelection.SetCubeType((CubeTypeID)input);
            // From the garage's inventory build mode opens once confirmed, or at once when the
            // player chose not to be asked again.
            if (ScreenNavigator.IsBuildModeActive())
                OpenBuildMode();
            else if (PlayerPrefs.GetInt(dontShowAgainKey, 0) == 1)
                ConfirmBuild();
            else
                currentSelector.ShowBuildConfirmPopUp(true);
        }
        else if (input is ButtonType)
        {
            ButtonType button = (ButtonType)input;
            HandleButton(button);
            // The prompt is hidden after every button, including after Confirm.
            currentSelector.ShowBuildConfirmPopUp(false);
        }
    }

    public void OpenBuildMode()
    {
        // Nothing happens unless the navigator already reports build mode active; then the build
        // mode screen is shown.
        if (ScreenNavigator.IsBuildModeActive())
            ScreenNavigator.ShowScreen(GuiScreens.BuildMode);
    }

    public void HandleButton(ButtonType button)
    {
        switch (button)
        {
            case ButtonType.Confirm:
                ConfirmBuild();
                break;
            case ButtonType.Cancel:
                currentSelector.ShowBuildConfirmPopUp(false);
                break;
        }

        // Checked after any button value, so ticking the toggle and then pressing Cancel still
        // stores the skip flag; Save writes it out at once.
        if (currentSelector.GetToggleButtonstate())
        {
            PlayerPrefs.SetInt(dontShowAgainKey, 1);
            PlayerPrefs.Save();
        }
    }

    void ConfirmBuild()
    {
        // The action is applied first and the HUD is then switched to the Build tool mode, in this
        // order on every confirm, whether it comes from the button or from the stored flag.
        MatchOptions options = new MatchOptions(StringLookup.Lookup(1458756879), false);
        CommandFactory.Build<ApplyActionCommand>().Inject(options).Execute();
        BuildModeController.ChangeToolMode(IHudController.ReadinessState.Build);
    }
}
