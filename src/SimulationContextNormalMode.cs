/// <summary>
/// The context of a match in the normal mode; its root, CompositionRoot2,
/// binds the mode's services when the context wakes.
/// </summary>
internal sealed class SimulationContextNormalMode : UnityContext<CompositionRoot2>
{
}
