/// <summary>
/// Supplies `IGravitySource` with Unity's current global physics gravity, read on each access.
/// </summary>
internal sealed class GravityProvider : IGravitySource
{
    public GravityProvider()
    {
    }

    public UnityEngine.Vector3 gravity {
        get {
            return UnityEngine.Physics.gravity;
        }
    }
}
