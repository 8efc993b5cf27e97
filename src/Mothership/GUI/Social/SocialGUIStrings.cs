/*
 * Holds identifiers for the social root and for the buttons that open the clan and friend screens.
 */
namespace Mothership.GUI.Social
{
	public class SocialGUIStrings
	{
		public const string OPENCLANSCREENBUTTON = "OpenClanScreenButton";
		public const string OPENFRIENDSCREENBUTTON = "OpenFriendScreenButton";
		public const string SOCIAL_ROOT = "SocialRoot";
	}
}
