/// <summary>
/// Two write-only int setters; nothing here reads the values back.
/// </summary>
interface IIntSetter
{
    void SetIntValue(int value);
    void SetIntValueAlt(int value);
}
