using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial's FSM to hide the tutorial robot.
	/// </summary>
	public class HideTutorialRobotNodeInputParameters : CommandParametersBase
	{
		public HideTutorialRobotNodeInputParameters ()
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
