/// <summary>
/// Plain on/off flag; starts off because a bool field defaults to false.
/// </summary>
internal sealed class ToggleState2 : IToggleable
{
    private bool _isOn;

    bool IToggleable.__n5cd5f8fd9853054846e489bc()
    {
        return _isOn;
    }

    void IToggleable.__n67b20e53aa5fda96ddacb566(bool value)
    {
        _isOn = value;
    }
}
