using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: fires the true event if there are more crates to unlock, or the false event if there are not, then finishes.
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: fires the true event if there are more crates to unlock, or the false event if there are not, then finishes.")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class HasMoreCratesToUnlockNode : PlayMakerCustomNodeBase
	{
		public FsmEvent trueEvent;
		public FsmEvent falseEvent;
		public FsmInt numCratesRemaining;

		public HasMoreCratesToUnlockNode ()
		{
		}

		public override void OnBegin ()
		{
			//Let's request the value from the command.
			IPlayMakerDataRequest request = new HasMoreCratesLeftRequest (OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (request);
		}
		
		//Invoked when the host receives the has more crates left request return.
		public void OnRequestResultReturned (HasMoreCratesLeftRequestReturn requestResult)
		{
			//Store the returned value in the FSM
			var areMoreCratesLeft = requestResult.HasMoreCrates;
			// Written before the event fires, so a state entered through the event sees the new count.
			numCratesRemaining.Value = requestResult.NumCratesLeft;
			if (areMoreCratesLeft) {
				Fsm.Event (trueEvent);
			} else {
				Fsm.Event (falseEvent);
			}
			
			Finish ();
		}
	}
}
