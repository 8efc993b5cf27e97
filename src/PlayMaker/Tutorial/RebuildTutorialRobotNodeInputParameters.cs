using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial's FSM to rebuild the tutorial robot.
	/// </summary>
	public class RebuildTutorialRobotNodeInputParameters : CommandParametersBase
	{
		public RebuildTutorialRobotNodeInputParameters ()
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
