using UnityEngine;

internal static class BuildModeClickGuard
{
	internal static void ProcessBuildModeClick(GameObject go, Transform sender, GuiScreenService gui, IModeSwitcher funcCache)
	{
		if (gui.__n9a309a80ad8db20cc9950c6e() == GuiScreens.BuildMode)
		{
			// Only clicks on nothing, or on NGUI's fall-through object, switch mode, and only in
			// build mode.
			if (go == null || go == UICamera.fallThrough)
			{
				funcCache.EnterModeFive();
			}
		}
	}
}
