using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: stores in the fsm boolean whether the input cube index is a premium node or not.
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: stores in the fsm boolean whether the input cube index is a premium node or not.")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetCubeIsPremiumNode : PlayMakerCustomNodeBase
	{
		public HutongGames.PlayMaker.FsmBool cubeIsPremium;
		public HutongGames.PlayMaker.FsmInt inputIndex;

		public GetCubeIsPremiumNode ()
		{
		}

		public override void OnBegin ()
		{
			// set the input index to get the item from specified index
			var v = new GetCubeIsPremiumRequestInputParameters (inputIndex.Value);
			var getCubeIsPremiumRequest = new GetCubeIsPremiumRequest (v, OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (getCubeIsPremiumRequest);
		}

		//Invoked when the host receives the get cube is premium request return.
		public void OnRequestResultReturned (GetCubeIsPremiumRequestResult requestResult)
		{
			//Store the returned value in the FSM
			cubeIsPremium.Value = requestResult.IsPremium;
			
			Finish ();
		}
	}
}
