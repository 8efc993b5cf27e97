/// <summary>
/// The player's answer to a dialog that asks for confirmation.
/// </summary>
public enum ConfirmChoice
{
	Confirm,
	Cancel
}
