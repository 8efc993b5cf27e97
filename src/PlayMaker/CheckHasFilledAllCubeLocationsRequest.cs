using System;

namespace PlayMaker
{
	/// <summary>
	/// Checks whether the player has placed a cube in every location that the tutorial marks.
	/// </summary>
	public class CheckHasFilledAllCubeLocationsRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, CheckHasFilledAllCubeLocationsRequestReturn>
	{
		public CheckHasFilledAllCubeLocationsRequest (Action<CheckHasFilledAllCubeLocationsRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
