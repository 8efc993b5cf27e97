/// <summary>
/// Declares a sealed EyeNode subtype that adds no members of its own.
/// </summary>
sealed class DefaultEngine : EyeNode
{
}
