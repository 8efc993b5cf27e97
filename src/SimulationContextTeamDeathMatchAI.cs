/// <summary>
/// The context of a match in the practice mode against bots; its root, WeaponsModule,
/// binds the mode's services when the context wakes.
/// </summary>
internal sealed class SimulationContextTeamDeathMatchAI : UnityContext<WeaponsModule>
{
}
