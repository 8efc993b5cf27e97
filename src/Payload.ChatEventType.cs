internal partial struct Payload
{
	/// <summary>
	/// The kinds of chat events that a payload carries. Kind 3, ChatOpened, is the one that closes
	/// the social screens.
	/// </summary>
	public enum ChatEventType
	{
		Connected,
		Reset,
		Refresh,
		ChatOpened,
		ChatClosed,
		OpenChat,
		CloseChat,
		ToggleWindowSize,
		RemoveFocus,
		GameModeChanged,
		GameInfoEvent,
		LoadingMessage,
		NewMessage,
		SendMessage,
		SetText,
		SetChatType,
		Select,
		UnSelect,
		SelectChannel,
		DeselectChannel,
		Deselecting,
		CurrentChannelChanged,
		ChannelsChanged,
		ChannelPlayerCountUpdate,
		ViewToLastPosition,
		CLEAR_MESSAGE_HISTORY,
		DEFAULT_SHOW_CHAT,
		DEFAULT_HIDE_CHAT,
		FILTER_BY_PLAYER,
		CLEAR_PLAYER_FILTER,
		FILTERED_TOURNAMENT_EVENTS_ENABLE,
		FILTERED_TOURNAMENT_EVENTS_DISABLE,
		FILTERED_TOURNAMENT_EVENTS_REFRESH,
		FILTERED_TOURNAMENT_EVENTS_SELECTED,
		FILTERED_TOURNAMENT_EVENTS_CHANGE,
		// The chat history reads under these names what the chat presenter sends.
		SET_MULTIPLAYER_MODE = GameModeChanged,
		ADD_MESSAGE = NewMessage
	}
}
