/// <summary>
/// Wraps one Unity Bounds value, starting from default zero center and size.
/// </summary>
internal sealed class CollisionArea
{
    public UnityEngine.Bounds bounds;

    public CollisionArea()
    {
        this.bounds = default(UnityEngine.Bounds);
    }
}
