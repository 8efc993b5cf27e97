/// <summary>
/// Empty sealed class with no members, state or behavior.
/// </summary>
sealed class DefaultPlaceholder
{
}
