/// <summary>
/// Engine node holding a multi-ray spray holder and a multi-ray shot component.
/// </summary>
internal sealed class ParticleNode : EngineNode
{
    public IMultiRaySprayHolder PrimaryComponent;

    public IMultiRayShotComponent SecondaryComponent;
}
