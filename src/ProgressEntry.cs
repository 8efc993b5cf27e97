/// <summary>
/// Completion flag with unsigned progress and target counts.
/// </summary>
internal struct ProgressEntry
{
    public bool IsComplete;
    public uint Progress;
    public uint Target;
}
