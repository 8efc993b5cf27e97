/// <summary>
/// The context of the hub's scene; its root, MothershipCompositionRoot, composes the hub when the
/// context wakes.
/// </summary>
internal sealed class MothershipContext : UnityContext<MothershipCompositionRoot>
{
}
