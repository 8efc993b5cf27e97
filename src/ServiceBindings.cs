internal sealed class ServiceBindings : BindingsBase, IBindingsMarker, IBindingsContract
{
	public ServiceBindings()
	{
		this.aheg<ProfileService, SpawnRobotEventHandler, ProfileData>();
		this.aheg<IPhotonEventHandler, SpawnRobotErrorEventHandler, string>();
		this.aheg<IExperienceListener, ExperienceUpdateHandler, int>();
		this.aheg<MatchService2, NoRobotFoundHandler, string>();
	}
}
