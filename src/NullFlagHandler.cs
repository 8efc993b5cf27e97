/// <summary>
/// Flag handler whose SetPaused ignores its argument and does nothing.
/// </summary>
internal sealed class NullFlagHandler : FlagHandlerBase
{
    public void SetPaused(bool enabled)
    {
    }
}
