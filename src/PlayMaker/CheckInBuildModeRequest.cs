using System;

namespace PlayMaker
{
	/// <summary>
	/// Checks if in build mode request.
	/// </summary>
	public class CheckInBuildModeRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, CheckInBuildModeRequestReturn>
	{
		/// <summary>
		/// Takes no input, so the base gets null; the answer arrives later through the receiver.
		/// </summary>
		public CheckInBuildModeRequest (Action<CheckInBuildModeRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
