/// <summary>
/// The pointer action that a drag and drop command carries.
/// </summary>
public enum CommandHandle
{
	PRESS,
	RELEASE,
	DRAG,
	PRESS_DRAG,
	RELEASE_DRAG,
	DROP
}
