/// <summary>
/// Tells the party views that the local player changed: whether they hide what only the leader sees.
/// </summary>
internal sealed class LocalPlayerChanged
{
	public readonly bool ajsc;

	public LocalPlayerChanged(bool hideForOthers)
	{
		ajsc = hideForOthers;
	}
}
