/// <summary>
/// Holds UI element names and text keys as public static strings. Each one is resolved once through
/// StringLookup when its class is first used, and the nested FriendsList and customMessageComponent
/// classes run that lookup separately, on their own first use. CONFIRMATION_PANEL_NAME and
/// ADD_FRIEND_SCREEN_NAME are looked up from the same key, so they start out equal.
/// </summary>
internal sealed class StringKeys
{
	public StringKeys() {}

	public static string TextKey1 = StringLookup.Lookup(1458764325);
	public static string TextKey2 = StringLookup.Lookup(1458764288);
	public static string TextKey3 = StringLookup.Lookup(1458764395);
	public static string TextKey4 = StringLookup.Lookup(1458764373);
	public static string TextKey5 = StringLookup.Lookup(1458764358);
	public static string TextKey6 = StringLookup.Lookup(1458765228);
	public static string TextKey7 = StringLookup.Lookup(1458765203);
	public static string ADD_FRIEND_INPUT_NAME = StringLookup.Lookup(1458703112);
	public static string STR_NAME_MARKER = StringLookup.Lookup(1458703191);
	public static string CONFIRMATION_PANEL_NAME = StringLookup.Lookup(1458703200);
	public static string LOADING_TOKEN_ADD_FRIEND = StringLookup.Lookup(1458703218);
	public static string CANCEL_ADD_FRIEND_BUTTON = StringLookup.Lookup(1458703241);
	public static string ADD_FRIEND_BUTTON_NAME = StringLookup.Lookup(1458703274);
	public static string ADD_FRIEND_SCREEN_NAME = StringLookup.Lookup(1458703200);
	public static string ADD_FRIEND_CONFIRM_BUTTON = StringLookup.Lookup(1458703339);

	internal sealed class FriendsList
	{
		public static string FRIENDS_LIST_NAME = StringLookup.Lookup(1458703308);
	}

	internal sealed class customMessageComponent
	{
		public static string COMPONENT_NAME = StringLookup.Lookup(1458703172);
	}
}
