using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: stores in the fsm string the name of the cube, according to the index provided.
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: stores in the fsm string the name of the cube, according to the index provided.")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetCubeQuantityNode : PlayMakerCustomNodeBase
	{
		public FsmInt cubeQuantity;
		public FsmInt inputIndex;

		public GetCubeQuantityNode ()
		{
		}

		public override void OnBegin ()
		{
			// set the input index to get the item from specified index
			var v = new GetCubeQuantityRequestInputParameters (inputIndex.Value);
			var getCubeQuantityRequest = new GetCubeQuantityRequest (v, OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (getCubeQuantityRequest);
		}

		//Invoked when the host receives the get cube quantity request return.
		public void OnRequestResultReturned (GetCubeQuantityRequestResult requestResult)
		{
			GetCubeQuantityRequestResult gcqrr = requestResult;
			
			//Store the returned value in the FSM
			cubeQuantity.Value = gcqrr.Quantity;
			
			Finish ();
		}
	}
}
