/// <summary>
/// What opens the clan tab: the name of the clan to show.
/// </summary>
internal sealed class LabelPair
{
	public string aflo;
}
