using Svelto.ECS;

/// <summary>
/// One of the weapons module's state engines, added to the engines root beside the machine,
/// thruster and hardware state engines, and not ticked. No caller names a node, dependency or
/// member of it, so it accepts no nodes.
/// </summary>
internal sealed class WeaponStateEngine : IEngine
{
}
