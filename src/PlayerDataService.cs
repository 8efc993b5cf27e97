/// <summary>
/// The service of the local player's data in a game, bound for the game's context.
/// </summary>
internal sealed class PlayerDataService : IPlayerDataService
{
}
