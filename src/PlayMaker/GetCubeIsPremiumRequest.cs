using System;

namespace PlayMaker
{
	/// <summary>
	/// Returns if the cube is premium or not, in the current crate, according to the index passed as parameter.
	/// </summary>
	public class GetCubeIsPremiumRequest : PlayMakerDataRequestBase<GetCubeIsPremiumRequestInputParameters, GetCubeIsPremiumRequestResult>
	{
		/// <summary>
		/// Answers through the receiver; the index travels in the input parameters.
		/// </summary>
		public GetCubeIsPremiumRequest (GetCubeIsPremiumRequestInputParameters args, Action<GetCubeIsPremiumRequestResult> responseReceiver)
			: base (args, responseReceiver)
		{
		}
	}
}
