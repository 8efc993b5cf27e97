using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial's FSM to launch the player into test mode.
	/// </summary>
	public class LaunchIntoTestModeNodeInputParameters : CommandParametersBase
	{
		public LaunchIntoTestModeNodeInputParameters ()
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
