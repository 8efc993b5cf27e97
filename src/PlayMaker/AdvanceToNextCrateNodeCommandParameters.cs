using System;

namespace PlayMaker
{
	/// <summary>
	/// Sent by the crate screen's FSM to open the next crate; it carries no input.
	/// </summary>
	public class AdvanceToNextCrateNodeCommandParameters : CommandParametersBase
	{
		public AdvanceToNextCrateNodeCommandParameters ()
		{
		}

		/// <summary>
		/// Carries no input, so every request for a parameter throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			throw new Exception ("not implemented");
		}
	}
}
