/// <summary>
/// Photon command base with priority 1 and no retries. Its Execute dispatches a ServiceRegistration
/// wrapping this command on the global event bus. The constructor installs a no-op alternative
/// behaviour for server errors.
/// </summary>
internal abstract class ServiceCommandBase : global::PhotonCommandBase
{
	public ServiceCommandBase(string title, string message, int code) : base(title, message, code)
	{
		this.ServerErrorState.SetAlternativeBehaviour(delegate
		{
		}, global::StringLookup.Lookup(1458747609));
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	protected override short Priority() => 1;

	[global::System.Runtime.CompilerServices.SpecialName]
	protected override byte RetryCount() => 0;

	public override void Execute()
	{
		global::GlobalEventBus.Instance().Dispatch(new global::ServiceRegistration(this));
	}
}
