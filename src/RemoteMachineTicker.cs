using UnityEngine;

/// <summary>
/// Moves a remote machine on between the snapshots that the server sends: every physics step
/// advances its updater by the step's time.
/// </summary>
internal sealed class RemoteMachineTicker : MonoBehaviour
{
	internal AimAssistController updater;

	private void FixedUpdate()
	{
		updater.AdvanceTime(Time.deltaTime);
	}
}
