/// <summary>
/// Immutable holder for one boolean that is set at construction.
/// </summary>
internal sealed class BoolFlag
{
    public readonly bool Enabled;

    public BoolFlag(bool enabled)
    {
        this.Enabled = enabled;
    }
}
