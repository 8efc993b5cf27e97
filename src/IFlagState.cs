/// <summary>
/// Boolean state held through a matching GetFlag and SetFlag pair.
/// </summary>
internal interface IFlagState
{
    bool GetFlag();
    void SetFlag(bool value);
}
