using System;

namespace PlayMaker
{
	/// <summary>
	/// Gets whether a player is in a B group user.
	/// </summary>
	public class GetPlayerABGroupRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, GetPlayerABGroupRequestResult>
	{
		public GetPlayerABGroupRequest (Action<GetPlayerABGroupRequestResult> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
