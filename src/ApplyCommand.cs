/*
 * Command whose Execute removes the locally tracked target id from the injected hit registrar.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class ApplyCommand : ICommand
{
    [Inject]
    public TargetLockTracker Session { private get; set; }

    [Inject]
    public HitRegistrar Channel { private get; set; }

    public void Execute()
    {
        Channel.RemoveTarget(Session.GetLocalTargetId());
    }
}
