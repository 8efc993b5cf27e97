using System;

namespace PlayMaker
{
	/// <summary>
	/// Returns the rarity name of the cube in the current crate, according to the index passed as parameter.
	/// </summary>
	public class GetCubeRarityRequest : PlayMakerDataRequestBase<GetCubeRarityRequestInputParameters, GetCubeRarityRequestResult>
	{
		public GetCubeRarityRequest (GetCubeRarityRequestInputParameters args, Action<GetCubeRarityRequestResult> responseReceiver)
			: base (args, responseReceiver)
		{
		}
	}
}
