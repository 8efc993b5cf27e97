/// <summary>
/// The factory of the social and clan service requests, as the hub's presenters are handed it.
/// </summary>
public interface ServiceContext : Svelto.ServiceLayer.IServiceRequestFactory
{
}
