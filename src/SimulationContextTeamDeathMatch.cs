/// <summary>
/// The context of a match in the team deathmatch mode; its root, GameInstaller2,
/// binds the mode's services when the context wakes.
/// </summary>
internal sealed class SimulationContextTeamDeathMatch : UnityContext<GameInstaller2>
{
}
