using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: gets current crate type into the enum
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: gets current crate type into the enum")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetCrateTypeNode : PlayMakerCustomNodeBase
	{
		public HutongGames.PlayMaker.FsmEnum crateEnum;
		
		public GetCrateTypeNode ()
		{
		}

		public override void OnBegin ()
		{
			//Let's request the value from the command.
			var getCrateTypeRequest = new GetCrateTypeRequest (OnRequestResultReturned);
			// Finish waits for the returned value, so the enum is set before the state completes.
			GetDataRequestHandler ().Dispatch (getCrateTypeRequest);
		}

		//Invoked when the host receives the get crate type request return.
		public void OnRequestResultReturned (GetCrateTypeRequestResult requestResult)
		{
			//Store the returned value in the FSM
			crateEnum.Value = requestResult.Category;
			
			Finish ();
		}
	}
}
