/*
 * Ways a game session can end, from quitting or disconnecting to a win, loss or draw.
 */
namespace Simulation
{
    public enum GameStateResult
    {
        Quit,
        Leave,
        DisconnectByGameServer,
        DisconnectByClient,
        Won,
        Lost,
        Draw,
    }
}
