using Svelto.ECS;

/// <summary>
/// Node of a tank track's moving look: its root, wheels, suspension and scrolling track, matched
/// by type; TrackSimulationEngine spins, lifts and scrolls them from the distance travelled.
/// </summary>
internal sealed class TrackSimulationNode : NodeWithID
{
    public PositionComponent ajdh;
    public ISpinningItemsHolder ajdi;
    public ISuspensionItemsHolder ajdj;
    public ITrackScrollSource ajdk;
    public IRaycastConfig ajdl;
    public LoadoutData ajdm;
    public IPreviousPosition ajdo;
    public ITrackRpm ajdp;
    public IWheelSettings ajdq;
    public IMachineRootHolder ajdr;
    public AerofoilComponent ajds;
}
