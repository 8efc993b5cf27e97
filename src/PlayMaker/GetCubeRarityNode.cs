using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: stores in the fsm string the rarity enum of the cube, according to the index provided, then fires the finish event.
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: stores in the fsm string the rarity enum of the cube, according to the index provided, then fires the finish event.")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetCubeRarityNode : PlayMakerCustomNodeBase
	{
		public HutongGames.PlayMaker.FsmEnum cubeRarity;
		public HutongGames.PlayMaker.FsmInt inputIndex;

		public GetCubeRarityNode ()
		{
		}

		public override void OnBegin ()
		{
			// set the input index to get the item from specified index
			var v = new GetCubeRarityRequestInputParameters (inputIndex.Value);
			var getCubeRarityRequest = new GetCubeRarityRequest (v, OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (getCubeRarityRequest);
		}

		//Invoked when the host receives the get cube rarity request return.
		public void OnRequestResultReturned (GetCubeRarityRequestResult requestResult)
		{
			//Store the returned value in the FSM
			cubeRarity.Value = requestResult.Rarity;
			
			Finish ();
		}
	}
}
