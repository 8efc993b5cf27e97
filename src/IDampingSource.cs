/// <summary>
/// Exposes one read-only angular damping float.
/// </summary>
internal interface IDampingSource
{
    float angularDamping { get; }
}
