using System;

namespace PlayMaker
{
	/// <summary>
	/// Gets whether a player is a premium user.
	/// </summary>
	public class GetPlayerIsPremiumRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, GetPlayerIsPremiumRequestResult>
	{
		public GetPlayerIsPremiumRequest (Action<GetPlayerIsPremiumRequestResult> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
