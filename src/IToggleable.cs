/// <summary>
/// A machine's on/off flag that the ground check sets (ToggleState2); apart from IBoolToggle,
/// which a tracked machine's visibility state carries too.
/// </summary>
interface IToggleable
{
    bool GetToggle();
    void SetToggle(bool value);
}
