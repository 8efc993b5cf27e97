/// <summary>
/// Two booleans, each read and written through its own getter and setter.
/// </summary>
interface IBoolFlags
{
    bool GetFirstFlag();
    void SetFirstFlag(bool value);
    bool GetSecondFlag();
    void SetSecondFlag(bool value);
}
