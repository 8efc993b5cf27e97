using Svelto.ECS;
using Svelto.Ticker.Legacy;

/// <summary>
/// One of the weapons module's state engines, added to the engines root and ticked beside the
/// hardware, thruster and weapon state engines. No caller names a node, dependency or member of it,
/// so it accepts no nodes and its tick keeps nothing.
/// </summary>
internal sealed class MachineStateEngine : IEngine, ITickable
{
    public void Tick(float deltaSec)
    {
    }
}
