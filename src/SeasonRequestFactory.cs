/// <summary>
/// The factory of the service requests that the single-player battles and the bots' seasons send.
/// </summary>
public interface SeasonRequestFactory : Svelto.ServiceLayer.IServiceRequestFactory
{
}
