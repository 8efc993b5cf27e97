/// <summary>
/// The factory of the service requests that the game's hub and battle services send.
/// </summary>
public interface ServiceRelationRegistry : Svelto.ServiceLayer.IServiceRequestFactory
{
}
