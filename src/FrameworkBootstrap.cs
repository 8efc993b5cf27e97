/// <summary>
/// Its only override is an empty framework-initialized callback.
/// </summary>
sealed class FrameworkBootstrap : PlayerTargetTooltip
{
	/// <summary>
	/// Called when the framework has been initialized.
	/// </summary>
	public override void OnFrameworkInitialized() { }
}
