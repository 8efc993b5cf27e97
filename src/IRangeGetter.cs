/// <summary>
/// Returns a single float range.
/// </summary>
interface IRangeGetter
{
    float GetRange();
}
