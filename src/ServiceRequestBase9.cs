/// <summary>
/// Photon operation of the web services (WebServicesOperationCode): answered as the social
/// operations are, but executing it queues it on SharedServices's connection, where CachedOperation
/// and QuitOnErrorCommand send theirs.
/// </summary>
internal abstract class ServiceRequestBase9<T> : RequestBase2<T>
{
	protected ServiceRequestBase9(string title, string message, int code) : base(title, message, code)
	{
	}

	public override void Execute()
	{
		SharedServices.GetInstance().AddHandler(new ServiceRegistration(this));
	}
}
