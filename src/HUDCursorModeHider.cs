/*
 * Shows this object only while the cursor is unlocked and hides it while locked. It re-checks on
 * every screen change reported by the injected service.
 */
using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class HUDCursorModeHider : MonoBehaviour
{
	[Inject]
	internal GuiScreenService inputController { private get; set; }

	private void Start()
	{
		this.inputController.AddScreenChanged(new Action(this.OnScreenChange));
		// Applies the current state at once, without waiting for the first screen change.
		this.OnScreenChange();
	}

	private void OnScreenChange()
	{
		if (!this.inputController.IsCursorLocked())
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		this.inputController.RemoveScreenChanged(new Action(this.OnScreenChange));
	}
}
