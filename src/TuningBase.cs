/// <summary>
/// The tuning that the server gives one category of items; each category that has one reads its
/// own values.
/// </summary>
internal abstract class TuningBase
{
}
