/// <summary>
/// Exposes one read-only enabled flag.
/// </summary>
internal interface RecoilComponent
{
    bool isEnabled { get; }
}
