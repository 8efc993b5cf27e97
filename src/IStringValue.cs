/// <summary>
/// One string, read with GetStringValue and written with SetStringValue.
/// </summary>
interface IStringValue
{
    string GetStringValue();
    void SetStringValue(string value);
}
