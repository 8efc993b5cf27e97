using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Opens the avatar selection screen: the local avatar runs it when the party menu asks to change
/// the avatar.
/// </summary>
internal sealed class ShowPanelCommand : ICommand
{
    [Inject]
    internal GuiScreenService ScreenService { private get; set; }

    public void Execute()
    {
        ScreenService.ShowScreen(GuiScreens.AvatarSelection);
    }
}
