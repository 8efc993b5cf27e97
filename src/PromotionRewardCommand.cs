/*
 * Command that applies the state of an injected ShotStateSerializer: the kill limit comes from
 * MinLevel, and the float event is raised with Scale and Offset.
 */
using Svelto.Command.Dispatcher;

internal sealed class PromotionRewardCommand : IDispatchableCommandWithDependency, IDispatchableCommand, Svelto.Command.ICommand
{
	private ShotStateSerializer dependency;

	[Svelto.IoC.Inject]
	public TeamDeathmatchStatsPresenter ResultService
	{
		private get;
		set;
	}

	[Svelto.IoC.Inject]
	public DualFloatEvent ItemService
	{
		private get;
		set;
	}

	/// <summary>
	/// Must run before Execute; a value that is not a ShotStateSerializer is stored as null.
	/// </summary>
	public IDispatchableCommand Inject(object value)
	{
		this.dependency = (value as ShotStateSerializer);
		return this;
	}

	public void Execute()
	{
		this.ResultService.SetKillLimit(this.dependency.state.MinLevel.Value);
		this.ItemService.Raise(this.dependency.state.Scale, this.dependency.state.Offset);
	}
}
