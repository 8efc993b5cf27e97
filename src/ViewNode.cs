/*
 * Entity node grouping an item holder, weapon configuration, camera data and animator data.
 */
using Svelto.ECS;

internal sealed class ViewNode : NodeWithID
{
    public IItemHolder ItemHolder;

    public WeaponConfig Layout;

    public CameraDataNode CameraData;

    public AnimatorData AnimatorData;
}
