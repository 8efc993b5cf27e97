/// <summary>
/// Handles setup, cleanup, readiness, refresh and reset, and applies a Rewired controller map and
/// action element map for a player.
/// </summary>
interface IInputControllerHandler
{
    void Initialize();
    void Cleanup();
    bool IsReady();
    void Refresh();
    void Reset();
    void ApplyControllerMap(int playerId, Rewired.ControllerType controllerType, Rewired.ControllerMap controllerMap, Rewired.ActionElementMap actionElementMap);
}
