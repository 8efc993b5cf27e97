using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial's FSM when it reaches its end.
	/// </summary>
	public class FinishedReachedTutorialNodeInputParameters : CommandParametersBase
	{
		public FinishedReachedTutorialNodeInputParameters ()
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
