/// <summary>
/// Component of a unit that can be targeted, as its equipment node holds it: the state of its capture.
/// </summary>
internal interface TargetingComponent
{
    CapturePointState GetUnitState();
    void SetUnitState(CapturePointState value);
}
