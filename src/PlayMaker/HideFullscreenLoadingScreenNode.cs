/*
 * PlayMaker node that dispatches an empty parameters object through the mediator. Only when the
 * mediator calls back does it fire its finished event and then finish the action.
 */
using HutongGames.PlayMaker;

namespace PlayMaker
{
	[ActionCategory ("Tutorial")]
	public class HideFullscreenLoadingScreenNode : PlayMakerCustomNodeBase
	{
		[Tooltip ("finish event")]
		public FsmEvent finishedEvent;

		public HideFullscreenLoadingScreenNode ()
		{
		}

		public override void OnBegin ()
		{
			// INTERFACE: construct command using FSM values
			var p = new HideFullscreenLoadingScreenNodeCommandParameters ();
			
			GetMediator ().Dispatch (OnCommandExecutionFinished, p);
		}

		public void OnCommandExecutionFinished ()
		{
			Fsm.Event (finishedEvent);
			Finish ();
		}
	}
}
