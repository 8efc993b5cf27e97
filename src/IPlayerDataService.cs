/// <summary>
/// The service of the local player's data in a game.
/// </summary>
internal interface IPlayerDataService
{
}
