using Svelto.ServiceLayer;

/// <summary>
/// Reports the player's battle outcome to the server: true for a win, false for a defeat.
/// </summary>
interface PlayerAliveRequest : IServiceRequest<bool>
{
}
