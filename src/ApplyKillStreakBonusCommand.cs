using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Reports the killer's new kill streak after a kill in the pit mode, as EntityReleaseCommand
/// reports the victim's streak as zero.
/// </summary>
internal sealed class ApplyKillStreakBonusCommand : IInjectableCommand<UpdateKillStreamDependency>, ICommand
{
	[Inject]
	internal WeaponEventBridge EntityService { private get; set; }

	private UpdateKillStreamDependency _dependency;

	public ICommand Inject(UpdateKillStreamDependency dependency)
	{
		_dependency = dependency;
		return this;
	}

	public void Execute()
	{
		EntityService.RaiseValueChanged(_dependency.killerId, _dependency.cashFree);
	}
}
