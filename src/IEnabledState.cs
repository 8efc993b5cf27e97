/// <summary>
/// A get and set pair for whether something is enabled.
/// </summary>
interface IEnabledState
{
    bool GetIsEnabled();
    void SetIsEnabled(bool value);
}
