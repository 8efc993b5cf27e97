using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: this node constructs the next set of game objects for a crate, and disposes of the previous ones if they exist.
	/// </summary>
	[ActionCategory (ActionCategory.GameLogic)]
	[Tooltip ("OPENCRATESCREEN: this node constructs the next set of game objects for a crate, and disposes of the previous ones if they exist.")]
	public class GenerateNextSetOfGameObjectsNode : PlayMakerCustomNodeBase
	{
		/// <summary>
		/// Layer mask the command picks from, so unwanted parts of the cube prefab are left out.
		/// </summary>
		[Tooltip ("Pick only from these layers - used to exclude undesired parts of the cube prefab")]
		[UIHint (UIHint.Layer)]
		public FsmInt newObjectLayersMask;

		public GenerateNextSetOfGameObjectsNode ()
		{
		}

		public override void OnBegin ()
		{
			var v = new GenerateNextSetOfGameObjectsCommandParameters (newObjectLayersMask);
			// The node stays active until the mediator calls back, so the old objects are disposed
			// and the new set built before the FSM moves on.
			GetMediator ().Dispatch (OnCommandExecutionFinished, v);
		}

		public void OnCommandExecutionFinished ()
		{
			Finish ();
		}
	}
}
