using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: stores in a bool whether the player is on the B group of the ABTest
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: stores in a bool whether the player is on the B group of the ABTest")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetPlayerABGroupNode : PlayMakerCustomNodeBase
	{
		public HutongGames.PlayMaker.FsmBool playerIsBGroup;

		public GetPlayerABGroupNode ()
		{
		}

		public override void OnBegin ()
		{
			//Let's request the value from the command.
			var getIsPremiumRequest = new GetPlayerABGroupRequest (OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (getIsPremiumRequest);
		}

		//Invoked when the host receives the get player AB group request return.
		public void OnRequestResultReturned (GetPlayerABGroupRequestResult requestResult)
		{
			//Store the returned value in the FSM
			playerIsBGroup.Value = requestResult.BGroupUser;
			
			Finish ();
		}
	}
}
