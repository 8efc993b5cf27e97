/// <summary>
/// Immutable holder of a single enabled flag fixed at construction.
/// </summary>
internal sealed class ToggleFlag
{
	public readonly bool isEnabled;

	public ToggleFlag(bool isEnabled)
	{
		this.isEnabled = isEnabled;
	}
}
