/*
 * PlayMaker node that dispatches an empty parameters object through the mediator and finishes only
 * when the mediator calls back.
 */
namespace PlayMaker
{
	public class HideTutorialDialog : PlayMakerCustomNodeBase
	{
		public HideTutorialDialog ()
		{
		}

		public override void OnBegin ()
		{
			// INTERFACE: construct command using FSM values
			var p = new HideTutorialDialogCommandParameters ();
			
			GetMediator ().Dispatch (OnCommandExecutionFinished, p);
		}

		public void OnCommandExecutionFinished ()
		{
			Finish ();
		}
	}
}
