using System;

namespace PlayMaker
{
	/// <summary>
	/// Sent by the tutorial's FSM to hide the tutorial dialog.
	/// </summary>
	public class HideTutorialDialogCommandParameters : CommandParametersBase
	{
		public HideTutorialDialogCommandParameters ()
		{
		}

		/// <summary>
		/// Carries no input, so any parameter lookup throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			throw new Exception ("not implemented");
		}
	}
}
