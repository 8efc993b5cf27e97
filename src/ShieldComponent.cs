/// <summary>
/// Exposes one read-only force magnitude.
/// </summary>
interface ShieldComponent
{
    float forceMagnitude { get; }
}
