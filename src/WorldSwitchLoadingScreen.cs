/*
 * HUD state for the world-switch loading screen. It reports fixed settings: top bar off screen, no
 * keyboard shortcuts, all three HUDs hidden and the default layer. It also wraps a GameObject
 * given through SetScreenObject. IsSynced is true while that object exists and is active,
 * GetSyncState activates it, and IsOwner destroys it and returns true.
 */
using System;
using UI;
using UnityEngine;

internal sealed class WorldSwitchLoadingScreen : IHudState, Svelto.ES.Legacy.IComponent
{
	private GameObject screenObject;

	[System.Runtime.CompilerServices.SpecialName]
	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.WorldSwitchLoading;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.NoKeyboardInputAllowed;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsFirstHudVisible()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsSecondHudVisible()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsThirdHudVisible()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ScreenLayer GetScreenLayer()
	{
		return default(ScreenLayer);
	}

	internal void SetScreenObject(GameObject value)
	{
		this.screenObject = value;
	}

	private GameObject GetScreenObject()
	{
		return this.screenObject;
	}

	public bool IsOwner()
	{
		// Calling IsOwner destroys the screen object, so it is not a pure query; Unity carries out
		// the destruction at the end of the frame.
		UnityEngine.Object.Destroy(this.GetScreenObject().gameObject);
		return true;
	}

	public void SetOwner(bool a)
	{
	}

	public bool IsSynced()
	{
		return this.GetScreenObject() != null && this.GetScreenObject().activeInHierarchy;
	}

	public ScreenResult GetSyncState()
	{
		this.GetScreenObject().SetActive(true);
		return default(ScreenResult);
	}
}
