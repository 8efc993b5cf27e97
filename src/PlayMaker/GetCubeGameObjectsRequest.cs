using System;
using HutongGames.PlayMaker;
using LootingActions;

namespace PlayMaker
{
	/// <summary>
	/// Returns the cube game objects for the current crate.
	/// </summary>
	public class GetCubeGameObjectsRequest : PlayMakerDataRequestBase<GetCubeGameObjectsRequestInputParameters, GetCubeGameObjectsRequestReturnResult>
	{
		/// <summary>
		/// Unlike most requests here it passes a real argument object, though that object carries
		/// no fields.
		/// </summary>
		public GetCubeGameObjectsRequest (GetCubeGameObjectsRequestInputParameters args, Action<GetCubeGameObjectsRequestReturnResult> responseReceiver)
			: base (args, responseReceiver)
		{
		}
	}
}
