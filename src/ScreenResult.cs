/// <summary>
/// What a screen did when it was asked to show. The screens name the three outcomes in several
/// ways; each name below stands for one of them.
/// </summary>
public enum ScreenResult
{
	/// <summary>The screen is showing, or shows what it stands for.</summary>
	Done,
	/// <summary>The screen did not show.</summary>
	NotShown,
	/// <summary>The screen did not show, and the current screen is to close.</summary>
	HideCurrent,

	None = Done,
	Ok = Done,
	A = Done,
	Opening = Done,
	Opened = Done,
	Shown = Done,
	Success = Done,
	Successful = Done,
	Handled = Done,
	HANDLED = Done,
	Target = Done,
	DoSameAsDefault = Done,
	DeferCompletion = Done,
	Wait = Done,
	atwn = Done,
	// The surrender step shows its cooldown screen in place of the menu.
	Failed = Done,

	Denied = NotShown,
	NoOpening = NotShown,
	NotHandled = NotShown,
	Succeeded = NotShown,
	Skip = NotShown,
	Completed = NotShown,
	Deferred = NotShown,
}
