/// <summary>
/// Read-only minimum and maximum ranges, with no ordering between them enforced here.
/// </summary>
interface IRangeSource
{
    float GetMinRange();
    float GetMaxRange();
}
