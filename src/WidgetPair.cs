/// <summary>
/// Holds two UIWidget references, set together by the constructor and publicly writable.
/// </summary>
internal sealed class WidgetPair
{
	public UIWidget First;

	public UIWidget Second;

	public WidgetPair(UIWidget first, UIWidget second)
	{
		First = first;
		Second = second;
	}
}
