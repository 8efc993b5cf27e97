using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// A game node of a state machine: it begins when its state is entered, and reaches the game
	/// through the state machine integration on its owner, whose mediator runs the node's commands
	/// and whose data request handler answers its requests. A node finishes itself.
	/// </summary>
	public abstract class PlayMakerCustomNodeBase : FsmStateAction
	{
		public abstract void OnBegin();

		public override void OnEnter()
		{
			OnBegin();
		}

		internal TypedActionDispatcher GetMediator()
		{
			return GetIntegration().Mediator;
		}

		internal PlayMakerRequestDispatcher GetDataRequestHandler()
		{
			return GetIntegration().DataRequestHandler;
		}

		PlaymakerStateMachineIntegration GetIntegration()
		{
			return Owner.GetComponentInParent<PlaymakerStateMachineIntegration>();
		}
	}
}
