/*
 * Request with no input parameters that passes null for them to the base. Its result type carries
 * a crate count.
 */
using System;

namespace PlayMaker
{
	/// <summary>
	/// Gets number of crates remaining.
	/// </summary>
	public class GetNumCratesRemainingRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, GetNumCratesRemainingRequestResult>
	{
		public GetNumCratesRemainingRequest (Action<GetNumCratesRemainingRequestResult> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
