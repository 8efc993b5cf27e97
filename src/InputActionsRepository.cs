/// <summary>
/// The input actions whose bindings the game shows; the controls screen refreshes it after the
/// bindings change. Nothing reads its actions yet, so a refresh has nothing to reload.
/// </summary>
internal sealed class InputActionsRepository
{
	public void Refresh()
	{
	}
}
