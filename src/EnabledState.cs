/// <summary>
/// Holds a single public flag that is true until something sets it false.
/// </summary>
sealed class EnabledState
{
    public bool IsEnabled = true;
}
