using System;

namespace PlayMaker
{
	/// <summary>
	/// Returns the cube quantity in the current crate, according to the index passed as parameter.
	/// </summary>
	public class GetCubeQuantityRequest : PlayMakerDataRequestBase<GetCubeQuantityRequestInputParameters, GetCubeQuantityRequestResult>
	{
		public GetCubeQuantityRequest (GetCubeQuantityRequestInputParameters args, Action<GetCubeQuantityRequestResult> responseReceiver)
			: base (args, responseReceiver)
		{
		}
	}
}
