/// <summary>
/// A button of the controls screen that assigns an input to an action, in the primary slot (the
/// keyboard and mouse) or for a joystick.
/// </summary>
internal class InputAssignmentButton
{
	public enum AssignmentSlot
	{
		Keyboard,
		Mouse,
		Joystick,
		Primary = Keyboard
	}
}
