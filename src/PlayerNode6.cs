/// <summary>
/// ECS node holding an item holder, camera data and engine component.
/// </summary>
internal sealed class PlayerNode6 : Svelto.ECS.NodeWithID
{
    public IItemHolder ItemHolder;

    public CameraData CameraData;

    public EngineComponent Visual;
}
