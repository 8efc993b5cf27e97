using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// Trigger when the final state is reached
	/// </summary>
	[ActionCategory (ActionCategory.GameLogic)]
	[Tooltip ("Trigger when the final state is reached")]
	public class FinishedReachedStateNode : PlayMakerCustomNodeBase
	{
		public FinishedReachedStateNode ()
		{
		}

		public override void OnBegin ()
		{
			// The flush runs first; the final command is only sent once its return arrives.
			var requestFlushCrate = new FlushLastCrateAndInventoryRequest (FinishCommandOnRequestReturned);
			GetDataRequestHandler ().Dispatch (requestFlushCrate);
		}

		// Invoked when the host receives the flush request return.
		public void FinishCommandOnRequestReturned (FlushLastCrateAndInventoryRequestReturn requestResult)
		{
			var p = new FinishedReachedStateNodeInputParameters ();

			// The parameters carry no values, so the command must not ask them for input.
			GetMediator ().Dispatch (OnFinalCommandExecutionFinished, p);
		}

		public void OnFinalCommandExecutionFinished ()
		{
			// Finishing here keeps the state from moving on before the final command has
			// completed.
			Finish ();
		}
	}
}
