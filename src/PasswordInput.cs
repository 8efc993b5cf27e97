/*
 * Blocks C and X key events in password fields; other events pass on.
 */
using UnityEngine;

class PasswordInput : UIInput
{
	public override bool ProcessEvent(Event ev)
	{
		if (ev.keyCode == KeyCode.C || ev.keyCode == KeyCode.X)
		{
			if (inputType == InputType.Password)
				return false;
		}

		return base.ProcessEvent(ev);
	}
}
