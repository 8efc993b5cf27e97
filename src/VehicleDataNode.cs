/*
 * Entity node bundling body data, a toggle state and an audio owner under one ID.
 */
using Svelto.ECS;

internal sealed class VehicleDataNode : NodeWithID
{
    public BodyData Profile;	
	
	public ToggleStateBase Stats;

    public IAudioOwner Inventory;
}
