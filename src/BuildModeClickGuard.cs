/*
 * On the build-mode screen, a click on nothing or on UICamera.fallThrough calls EnterModeFive on
 * the mode switcher.
 */
using UnityEngine;

internal static class BuildModeClickGuard
{
	internal static void ProcessBuildModeClick(GameObject go, Transform sender, GuiScreenService gui, IModeSwitcher funcCache)
	{
		if (gui.GetCurrentScreen() == GuiScreens.BuildMode)
		{
			if (go == null || go == UICamera.fallThrough)
			{
				funcCache.EnterModeFive();
			}
		}
	}
}
