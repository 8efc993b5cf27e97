using Svelto.ServiceLayer;

/// <summary>
/// The factory of the requests to the game's web services.
/// </summary>
internal interface RequestFactoryHost : IServiceRequestFactory
{
}
