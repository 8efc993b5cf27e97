using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: stores in the fsm string the name of the cube, according to the index provided
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: stores in the fsm string the name of the cube, according to the index provided")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetCubeNameNode : PlayMakerCustomNodeBase
	{
		public HutongGames.PlayMaker.FsmString cubeName;
		public HutongGames.PlayMaker.FsmInt inputIndex;

		public GetCubeNameNode ()
		{
		}

		public override void OnBegin ()
		{
			// set the input index to get the item from specified index
			var v = new GetCubeNameRequestInputParameters (inputIndex.Value);
			IPlayMakerDataRequest request = new GetCubeNameRequest (v, OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (request);
		}

		//Invoked when the host receives the get cube name request return.
		public void OnRequestResultReturned (GetCubeNameRequestResult requestResult)
		{
			//Store the returned value in the FSM
			cubeName.Value = requestResult.CubeName;
			
			Finish ();
		}
	}
}
