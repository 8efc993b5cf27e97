/// <summary>
/// Stores one boolean, false at first, behind IToggleable's explicit getter and setter.
/// </summary>
internal sealed class ToggleState2 : IToggleable
{
    private bool _isOn;

    bool IToggleable.GetToggle()
    {
        return _isOn;
    }

    void IToggleable.SetToggle(bool value)
    {
        _isOn = value;
    }
}
