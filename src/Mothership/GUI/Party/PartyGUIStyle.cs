/*
 * Serializable data holding a screen context, a top integer and a mouse-interaction flag.
 */
using System;

namespace Mothership.GUI.Party
{
	[Serializable]
	public class PartyGUIStyle
	{
		public GuiScreens context;
		public int top;
		public bool allowMouseInteraction;
	}
}
