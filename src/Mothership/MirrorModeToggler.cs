/*
 * Shows or hides its GameObject to follow mirror mode changes reported by MirrorModeController.
 */
using Svelto.IoC;
using UnityEngine;


namespace Mothership
{
	internal class MirrorModeToggler : MonoBehaviour, IInitialize
	{
		[Inject]
		internal MirrorModeController mirrorMode { private get; set; }
		
		void IInitialize.OnDependenciesInjected()
		{
			mirrorMode.AddMirrorChangedListener(HandleOnMirrorModeChanged);
			// Starts hidden whatever the controller's current mode is, until the next change
			// event.
			HandleOnMirrorModeChanged(false);
		}
		
		private void HandleOnMirrorModeChanged(bool state)
		{
			gameObject.SetActive(state);
		}
	}
}
