using System;

namespace PlayMaker
{
	/// <summary>
	/// PlayMaker request for getting the current cube selected.
	/// </summary>
	public class GetCurrentCubeSelectedPlaymakerRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, GetCurrentCubeSelectedPlaymakerRequestResult>
	{
		/// <summary>
		/// Takes no input, so null goes to the base.
		/// </summary>
		public GetCurrentCubeSelectedPlaymakerRequest (Action<GetCurrentCubeSelectedPlaymakerRequestResult> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
