using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The note on the HUD that the player may respawn, shown while the respawn is ready: it hands
/// itself to its controller, and a click on it asks for the respawn.
/// </summary>
internal sealed class ReadyToRespawnView : MonoBehaviour, IInitialize
{
	[Inject]
	internal RespawnViewController Controller { private get; set; }

	public void OnDependenciesInjected()
	{
		Controller.ShowRespawnView(this);
	}

	private void OnClick()
	{
		Controller.ExecuteRespawn();
	}
}
