/// <summary>
/// Has no fields or behaviour beyond an empty constructor, so instances carry no state.
/// </summary>
internal sealed class EmptyComponent2
{
	public EmptyComponent2()
	{
	}
}
