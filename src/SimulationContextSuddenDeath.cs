/// <summary>
/// The context of a match in the sudden death mode; its root, GameInstaller,
/// binds the mode's services when the context wakes.
/// </summary>
internal sealed class SimulationContextSuddenDeath : UnityContext<GameInstaller>
{
}
