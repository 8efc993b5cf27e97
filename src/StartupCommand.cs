/// <summary>
/// Builds and runs a HudResetCommand when preparing for suspension.
/// </summary>
internal sealed class StartupCommand : ModerationCommandBase
{
	public override void PrepareSuspension()
	{
		base.CommandFactory.Build<HudResetCommand>().Execute();
	}
}
