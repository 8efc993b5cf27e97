using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: stores in bool whether the player has premium account or not
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: stores in bool whether the player has premium account or not")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetPlayerIsPremiumNode : PlayMakerCustomNodeBase
	{
		public HutongGames.PlayMaker.FsmBool playerIsPremium;

		public GetPlayerIsPremiumNode ()
		{
		}

		public override void OnBegin ()
		{
			//Let's request the value from the command.
			var getIsPremiumRequest = new GetPlayerIsPremiumRequest (OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (getIsPremiumRequest);
		}

		//Invoked when the host receives the get player is premium request return.
		public void OnRequestResultReturned (GetPlayerIsPremiumRequestResult requestResult)
		{
			//Store the returned value in the FSM
			playerIsPremium.Value = requestResult.IsPremium;
			
			Finish ();
		}
	}
}
