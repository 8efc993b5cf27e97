using System;

namespace PlayMaker
{
	/// <summary>
	/// Asks whether the crate screen may move on to the next crate.
	/// </summary>
	public class CanProceedToNextCrateRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, CanProceedToNextCrateRequestReturn>
	{
		public CanProceedToNextCrateRequest (Action<CanProceedToNextCrateRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
