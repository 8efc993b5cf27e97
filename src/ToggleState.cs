/// <summary>
/// Holds three values behind get/set pairs whose names differ from their fields. IsLocked reads and
/// writes _active, Opacity reads and writes the float _delay, and IsVisible reads and writes
/// _visible. There are no checks, and each value starts at its type's default.
/// </summary>
internal sealed class ToggleState : ToggleStateBase
{
    public ToggleState()
    {
    }

    public bool GetIsLocked()
    {
        return _active;
    }

    public void SetIsLocked(bool value)
    {
        _active = value;
    }

    public float GetOpacity()
    {
        return _delay;
    }

    public void SetOpacity(float value)
    {
        _delay = value;
    }

    public bool GetIsVisible()
    {
        return _visible;
    }

    public void SetIsVisible(bool value)
    {
        _visible = value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool _active;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _delay;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool _visible;
}
