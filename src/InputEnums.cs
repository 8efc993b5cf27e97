/// <summary>
/// Declares enums for editing actions, GUI show, hide and toggle, map and lock modes, mouse buttons
/// and their states, and shortcut modes. Numbering follows declaration order throughout.
/// </summary>
public enum EditingInputAxis
{
	ROTATE_CUBE,
	QUIT,
	MIRROR_MODE,
	MOVE_MIRROR_LINE,
	NUDGE_ROBOT_X,
	NUDGE_ROBOT_Y,
	NUDGE_ROBOT_Z,
	MULTIPLIER,
	CUBE_MANIPULATOR,
	PAINT_APPLICATOR,
	CENTRE_ROBOT,
	PURCHASE_PREMIUM,
	PURCHASE_CRATES,
	TOGGLE_CENTER_OF_MASS,
	UNDO_LAST_ACTION,
}

public enum GuiInputType
{
	Show,
	Hide,
	Toggle,
}

public enum MMode
{
	ShowMap,
	HideMap,
	/// <summary>
	/// In both this enum and Mode, undefined comes last, so it is never the default.
	/// </summary>
	undefined,
}

public enum Mode
{
	Lock,
	Free,
	LockNoKeyInput,
	undefined,
}

public enum MouseButton
{
	LEFT,
	RIGHT,
	MIDDLE,
}

public enum MouseButtonState
{
	UP,
	DOWN,
	CLICK,
	DOUBLE_CLICK,
	DRAG,
}

public enum ShortCutMode
{
	NoKeyboardInputAllowed,
	OnlyEsc,
	OnlyGUINoSwitching,
	AllShortCuts,
	AnyKeyClear,
	BuildShortCuts,
	AllExceptEsc,
}
