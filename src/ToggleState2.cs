/// <summary>
/// Plain on/off flag; starts off because a bool field defaults to false.
/// </summary>
internal sealed class ToggleState2 : IBoolToggle
{
    private bool _isOn;

    bool IBoolToggle.GetToggle()
    {
        return _isOn;
    }

    void IBoolToggle.SetToggle(bool value)
    {
        _isOn = value;
    }
}
