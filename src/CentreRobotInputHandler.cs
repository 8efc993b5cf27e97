/*
 * Turns editing input into a cube-rotate command: when the build-mode screen is current and the
 * centre-robot axis reads non-zero, it builds a CubeRotateCommand from the injected factory and
 * runs it.
 */
using Svelto.Command;

internal sealed class CentreRobotInputHandler : ComponentBase3, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
    public void HandleEditingInput(AxisValueBuffer a)
    {
        // Any non-zero value counts, positive or negative. On other screens the axis is ignored.
        if (Navigator.GetCurrentScreen() == GuiScreens.BuildMode && a[EditingInputAxis.CENTRE_ROBOT] != 0f)
        {
            CommandFactory.Build<CubeRotateCommand>().Execute();
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal ICommandFactory CommandFactory
    {
        private get
        {
            return _commandFactory;
        }
        set
        {
            _commandFactory = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal ScreenNavigator Navigator
    {
        private get
        {
            return _navigator;
        }
        set
        {
            _navigator = value;
        }
    }

    private ICommandFactory _commandFactory;

    private ScreenNavigator _navigator;
}
