/// <summary>
/// Returns one label string, with no setter.
/// </summary>
interface ILabelProvider
{
    string GetLabel();
}
