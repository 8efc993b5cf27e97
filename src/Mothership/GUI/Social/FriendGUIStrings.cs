/*
 * Holds identifiers for the friend screen's error label and player-name field.
 */
namespace Mothership.GUI.Social
{
	public class FriendGUIStrings
	{
		public const string ERROR_LABEL = "FriendGUIStringErrorLabel";
		public const string PLAYER_NAME_TEXT_FIELD = "PlayerNameTextField";
	}
}
