using System;

namespace PlayMaker
{
	/// <summary>
	/// Returns the cube name in the current crate, according to the index passed as parameter.
	/// </summary>
	public class GetCubeNameRequest : PlayMakerDataRequestBase<GetCubeNameRequestInputParameters, GetCubeNameRequestResult>
	{
		public GetCubeNameRequest (GetCubeNameRequestInputParameters args, Action<GetCubeNameRequestResult> responseReceiver)
			: base (args, responseReceiver)
		{
		}
	}
}
