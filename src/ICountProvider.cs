/// <summary>
/// Supplies a single integer count through GetCount.
/// </summary>
internal interface ICountProvider
{
    int GetCount();
}
