/// <summary>
/// The context of a match in the test mode; its root, GameCompositionRoot,
/// binds the mode's services when the context wakes.
/// </summary>
internal sealed class SimulationContextTestMode : UnityContext<GameCompositionRoot>
{
}
