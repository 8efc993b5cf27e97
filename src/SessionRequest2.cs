using Svelto.ServiceLayer;

/// <summary>
/// Tells the server that the player is ready, with the slot chosen.
/// </summary>
interface SessionRequest2 : IServiceRequest<uint>
{
}
