/*
 * Keeps a bounded history of chat messages and mirrors the ones that pass its filters into the
 * view's text list. HandleEvent is the entry point: it adds messages, clears the history, sets or
 * clears a sender filter, switches custom-game display and toggles whether chat is shown by
 * default. Whenever a filter input changes, the text list is rebuilt from the whole history.
 * PeriodicUpdate fades entries by age, but only while chat is not shown by default. SetChatView
 * must be called first, because most paths read the view it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ChatHistoryController
{
	ChatHistoryView chatHistoryView;
	/// <summary>
	/// Sender filter; null means no filter, and otherwise only filterable messages whose name and
	/// channel type match it are shown.
	/// </summary>
	ChatChannel lastMsgSender;
	/// <summary>
	/// When true, entries are shown regardless of their fade state, and age-based fading in
	/// PeriodicUpdate is skipped.
	/// </summary>
	bool chatVisibleByDefault;
	/// <summary>
	/// True in custom games, which also keeps faded entries displayed.
	/// </summary>
	bool alwaysDisplayCustom;

	/// <summary>
	/// One history slot, holding the message and whether it is still within the fade time.
	/// </summary>
	class ChatEntry
	{
		public ResourceEntry message;
		public bool visible;
	}
	List<ChatEntry> chatMsgHistory = new List<ChatEntry>();

	internal void SetChatView(ChatHistoryView chatHistoryView)
	{
		this.chatHistoryView = chatHistoryView;
		// This value also caps the history, because AddMessage compares the history count against
		// it.
		this.chatHistoryView.textList.paragraphHistory = 200;
	}

	internal ChatHistoryView GetChatView()
	{
		return chatHistoryView;
	}

	internal void HandleEvent(Payload cmd)
	{
		switch (cmd.GetKind())
		{
			case Payload.ChatEventType.DEFAULT_SHOW_CHAT:
				// Showing chat by default goes through SetPaused(true), which also resets the
				// scroll and enables the view's collider.
				SetPaused(true);
				break;

			case Payload.ChatEventType.DEFAULT_HIDE_CHAT:
				SetPaused(false);
				break;

			case Payload.ChatEventType.ADD_MESSAGE:
				AddMessage(cmd.AsCmo());
				break;

			case Payload.ChatEventType.CLEAR_MESSAGE_HISTORY:
				// The view is rebuilt after clearing so that it shows nothing, and the scroll is
				// reset afterwards.
				chatMsgHistory.Clear();
				RefreshChatHistoryView();
				ResetScrollPosition();
				break;

			case Payload.ChatEventType.FILTER_BY_PLAYER:
				SetLastMessageSender(cmd.AsBks());
				break;

			case Payload.ChatEventType.CLEAR_PLAYER_FILTER:
				SetLastMessageSender(null);
				break;

			case Payload.ChatEventType.SET_MULTIPLAYER_MODE:
				// A mode change can reveal or hide faded entries, so the list is rebuilt.
				alwaysDisplayCustom = (cmd.AsCnw() == GameMode.CustomGame);
				RefreshChatHistoryView();
				break;
		}
	}

	public void PeriodicUpdate()
	{
		if (!chatVisibleByDefault)
			UpdateVisibility();
	}

	void ResetScrollPosition()
	{
		GetChatView().textList.scrollValue = 1f;
	}

	void AddMessage(ResourceEntry msg)
	{
        ChatEntry msgSetStruct;
        // Once the history is full (200 entries with the default cap), the oldest entry at index 0
        // is reused for the new message instead of allocating a new one.
        if (chatMsgHistory.Count < chatHistoryView.textList.paragraphHistory) {
            msgSetStruct = new ChatEntry();
        } else {
            msgSetStruct = chatMsgHistory [0];
            chatMsgHistory.RemoveAt (0);
        }

        msgSetStruct.message = msg;
		// New messages start visible, so they pass the fade check until UpdateVisibility sees them
		// age out.
		msgSetStruct.visible = true;
        // Only the new line is appended to the view, which avoids a full rebuild.
        if (PassesFilter (msgSetStruct)) {
			chatHistoryView.textList.Add (msg.ToString ());
		}
        // Appended at the end, so the history stays ordered from oldest to newest.
        chatMsgHistory.Add (msgSetStruct);
    }

    void SetLastMessageSender(ChatChannel player)
	{
		lastMsgSender = player;
		RefreshChatHistoryView();
	}

	bool PassesFilter(ChatEntry msg)
	{
		// A faded entry is hidden unless chat is shown by default or a custom game is active.
		if (!chatVisibleByDefault && !msg.visible && !alwaysDisplayCustom)
			return false;

		if (lastMsgSender == null)
			return true;

		// Messages that are not ChatFilterableMessage instances are never filtered by sender.
		ChatFilterableMessage sender = msg.message as ChatFilterableMessage;
		if (sender != null)
		{
			if (sender.GetDescription() == lastMsgSender.Name() && sender.GetChannelType() == lastMsgSender.GetChannelType())

				return true;

			return false;
		}

		return true;
	}

	void RefreshChatHistoryView()
	{
		// The list is cleared and refilled without rebuilding, and then rebuilt once at the end.
		chatHistoryView.textList.ClearWithoutRebuild();
		for (int i = 0; i < chatMsgHistory.Count; i++)
		{
			ChatEntry msg = chatMsgHistory[i];
			if (PassesFilter(msg))
			{
				chatHistoryView.textList.AddWithoutRebuild(msg.message.ToString());
			}
		}
		chatHistoryView.textList.Rebuild();
	}

	void UpdateVisibility()
	{
		float time = Time.time;
		bool changed = false;
		for (int i = 0; i < chatMsgHistory.Count; i++)
		{
			ChatEntry msg = chatMsgHistory[i];
			// With a fadeTime of 10, a message created at time 5 is visible at time 12 (7 < 10)
			// and hidden at time 16 (11 is not below 10).
			bool visible = (time - msg.message.creationTime) < chatHistoryView.fadeTime;
			if (msg.visible != visible)
			{
				msg.visible = !msg.visible;
				changed = true;
			}
		}

		// The view is rebuilt only when at least one entry crossed the fade boundary, so ordinary
		// frames do no view work.
		if (changed)
		{
			RefreshChatHistoryView();
		}
	}

	public void SetPaused(bool enabled)
	{
		chatVisibleByDefault = enabled;
		RefreshChatHistoryView();
		ResetScrollPosition();

		// The collider is switched on or off together with default visibility, and only if the
		// view has one.
		Collider collider = chatHistoryView.GetComponent<Collider>();
		if (collider != null)
			collider.enabled = enabled;
	}
}
