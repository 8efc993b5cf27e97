using UnityEngine;

/// <summary>
/// Tells its QuitNotifier when the application quits.
/// </summary>
internal sealed class QuitListener : MonoBehaviour
{
	internal QuitNotifier quitListenerManager;

	private void OnApplicationQuit()
	{
		quitListenerManager.RaiseQuit();
	}
}
