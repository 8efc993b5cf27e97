/// <summary>
/// Its constructor makes four Bind calls, each naming an interface or service type, a handler class
/// and a data type.
/// </summary>
internal sealed class ServiceBindings : BindingsBase, IBindingsMarker, IBindingsContract
{
	public ServiceBindings()
	{
		this.Bind<ProfileService, SpawnRobotEventHandler, ProfileData>();
		this.Bind<IPhotonEventHandler, SpawnRobotErrorEventHandler, string>();
		this.Bind<IExperienceListener, ExperienceUpdateHandler, int>();
		this.Bind<MatchService2, NoRobotFoundHandler, string>();
	}
}
