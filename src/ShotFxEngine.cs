/// <summary>
/// Engine that the battle context adds to the entity engines root with the empty-ammo and spawn
/// observers, and tears down with the framework; its callers give it nothing else to do.
/// </summary>
internal sealed class ShotFxEngine : Svelto.ECS.IEngine, Svelto.Context.IWaitForFrameworkDestruction
{
    public ShotFxEngine(IntObserver3 emptyAmmoObserver, InnerChannelObserver spawnObserver)
    {
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
