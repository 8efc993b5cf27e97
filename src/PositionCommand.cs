/*
 * Command that takes a GameModeData through Inject and, when executed, raises the injected
 * DualFloatEvent with its jee and jef values.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class PositionCommand : IDispatchableCommandWithDependency
{
    DualFloatEvent m_dualFloatEvent;

    GameModeData m_data;

    public PositionCommand()
    {
    }

    [Inject]
    public DualFloatEvent Dependency
    {
        private get { return m_dualFloatEvent; }
        set { m_dualFloatEvent = value; }
    }

    public IDispatchableCommand Inject(object data)
    {
        // Data of any other type leaves m_data null.
        m_data = data as GameModeData;

        return this;
    }

    public void Execute()
    {
        Dependency.Raise(m_data.jee, m_data.jef);
    }
}
