using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to switch from the garage into the build mode.
	/// </summary>
	public class SwitchIntoBuildModeNodeInputParameters : CommandParametersBase
	{
		public SwitchIntoBuildModeNodeInputParameters ()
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
