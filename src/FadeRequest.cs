/// <summary>
/// Mutable holder pairing an entity id with a fade duration, set together through Assign.
/// </summary>
internal sealed class FadeRequest
{
    public int EntityId;
    public float Duration;

    public void Assign(int entityId, float duration)
    {
        EntityId = entityId;
        Duration = duration;
    }
}
