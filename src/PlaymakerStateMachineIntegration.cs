using UnityEngine;

/// <summary>
/// Joins the state machines under this object to the game: their nodes' commands go through the
/// mediator and their data requests through the data request handler.
/// </summary>
internal sealed class PlaymakerStateMachineIntegration : MonoBehaviour
{
	internal readonly TypedActionDispatcher Mediator = new TypedActionDispatcher();
	internal readonly PlayMakerRequestDispatcher DataRequestHandler = new PlayMakerRequestDispatcher();

	public void BeginStateMachine()
	{
		foreach (PlayMakerFSM fsm in GetComponentsInChildren<PlayMakerFSM>(true))
			fsm.enabled = true;
	}
}
