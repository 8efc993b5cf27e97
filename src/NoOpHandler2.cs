/// <summary>
/// An empty class with no fields or methods.
/// </summary>
internal sealed class NoOpHandler2
{
}
