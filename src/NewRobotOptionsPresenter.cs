/*
 * Shows the new-robot options view and routes its buttons. Adding a garage slot runs a purchase
 * command; the other buttons show the robot shop or prebuilt robot screen, or hide the current
 * screen. SetOptionsView must run before ShowOptions or IsOptionsVisible, since both use the
 * stored view.
 */
using ABTesting;
using Mothership;
using Svelto.Command;
using Svelto.IoC;

internal sealed class NewRobotOptionsPresenter
{
    [Inject] private ICommandFactory cmdFactory { get; set; }
    [Inject] private ScreenNavigator guiService { get; set; }

    private NewRobotOptionsView _view;

    public void SetOptionsView(NewRobotOptionsView view)
    {
        _view = view;
    }

    /// <summary>
    /// When an A/B test is defined, group 0 passes true as the second Show argument and every other
    /// group passes false. With no test defined, true is passed. For example, group 1 gives
    /// Show(flag, false).
    /// </summary>
    public void ShowOptions(bool enableAdditionalNewOption)
    {
        if (ABTest.isDefined)
        {
            bool isAdjustedGroup = ABTest.GetAbGroup() == 0;
            _view.Show(enableAdditionalNewOption, isAdjustedGroup);
        }
        else
        {
            _view.Show(enableAdditionalNewOption, true);
        }
    }

    public bool IsOptionsVisible()
    {
        // Reflects only the view object's own active flag, not whether its parents are active.
        return _view.gameObject.activeSelf;
    }

    public void HandleButton(ButtonType buttonType)
    {
        // Button types other than these four do nothing.
        switch (buttonType)
        {
            case ButtonType.AddNewGarageSlot:
                cmdFactory.Build<PurchaseCommand2>().Execute();
                break;
            case ButtonType.FromGarageToShop:
                guiService.ShowScreen(GuiScreens.RobotShop);
                break;
            case ButtonType.PrebuiltRobotScreen:
                guiService.ShowScreen(GuiScreens.PrebuiltRobotScreen);
                break;
            case ButtonType.Close:
                guiService.HideCurrentScreen();
                break;
        }
    }
}
