using System;

namespace PlayMaker
{
	/// <summary>
	/// Checks whether a player has destroyed a pending unlock robot.
	/// </summary>
	public class CheckTargetRobotDestroyedRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, CheckTargetRobotDestroyedRequestReturn>
	{
		/// <summary>
		/// Has no input parameters, so null goes to the base; the result comes back only through
		/// the receiver callback.
		/// </summary>
		public CheckTargetRobotDestroyedRequest (Action<CheckTargetRobotDestroyedRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
