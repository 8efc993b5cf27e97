/// <summary>
/// Holds an active flag, a delay and a visibility flag with no logic of its own.
/// </summary>
internal sealed class ToggleState : ToggleStateBase
{
    public ToggleState()
    {
    }

    public bool GetActive()
    {
        return _active;
    }

    public void SetActive(bool value)
    {
        _active = value;
    }

    public float GetDelay()
    {
        return _delay;
    }

    public void SetDelay(float value)
    {
        _delay = value;
    }

    public bool GetVisible()
    {
        return _visible;
    }

    public void SetVisible(bool value)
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
