using System;

namespace PlayMaker
{
	/// <summary>
	/// Checks whether the screen that the tutorial waits for is the one shown.
	/// </summary>
	public class CheckActiveScreensRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, CheckActiveScreensRequestReturn>
	{
		public CheckActiveScreensRequest (Action<CheckActiveScreensRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
