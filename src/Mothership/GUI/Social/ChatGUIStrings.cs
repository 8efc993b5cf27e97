/*
 * Holds a single string constant naming the chat root.
 */
namespace Mothership.GUI.Social
{
	public class ChatGUIStrings
	{
		public const string CHAT_ROOT = "ChatRoot";
	}
}
