using Svelto.ECS;

/// <summary>
/// Entity node of a boosting part: whether it is disabled, the input it receives, the force it
/// applies, the machine that owns it and its level.
/// </summary>
internal sealed class CameraNode2 : NodeWithID
{
	public AmmoData disableComponent;

	public IReceiver receiverComponent;

	public IForceState forceComponent;

	public WeaponConfig ownerComponent;

	public EngineComponent2 levelComponent;
}
