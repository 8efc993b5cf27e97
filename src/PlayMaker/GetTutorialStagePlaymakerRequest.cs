/*
 * Request with no input parameters that passes null for them to the base. Its result type carries
 * the tutorial stage as an int.
 */
using System;

namespace PlayMaker
{
	/// <summary>
	/// Returns the tutorial stage.
	/// </summary>
	public class GetTutorialStagePlaymakerRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, GetTutorialStagePlaymakerRequestResult>
	{
		public GetTutorialStagePlaymakerRequest (Action<GetTutorialStagePlaymakerRequestResult> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
