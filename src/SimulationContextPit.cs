/// <summary>
/// The context of a match in the pit mode; its root, GameInstaller3,
/// binds the mode's services when the context wakes.
/// </summary>
internal sealed class SimulationContextPit : UnityContext<GameInstaller3>
{
}
