using System;

namespace ChatServiceLayer.Photon
{
    /// <summary>
    /// Every value is explicit and must stay unique. The highest is 28, well inside the byte range.
    /// </summary>
    public enum ChatParameterCode : byte
    {
        Guid = 0x0,
        ChannelType = 0x1,
        Text = 0x2,
        ChannelName = 0x3,
        Language = 0x4,
        Sender = 0x5,
        IsDeveloper = 0x6,
        Receiver = 0x7,
        Date = 0x8,
        Type = 0x9,
        Added = 10,
        Duration = 11,
        IsMod = 12,
        IsAdmin = 13,
        Result = 14,
		UserNames = 15,
		Password = 16,
		ChannelInfo = 17,
		SubscribedChannels = 18,
		RequiresPassword = 19,
		ChannelNames = 20,
		IsPublicChannel = 21,
        UserName = 22,
        PlayerState = 23,
        UseCustomAvatar = 24,
        AvatarId = 25,
        CustomAvatarBytes = 26,
        CanSendPrivateMessage = 27,
        HasBeenSuspended = 28
    }

    /// <summary>
    /// Codes start at 1, so a zero byte matches no operation.
    /// </summary>
    public enum ChatOperationCode : byte
    {
        JoinChatChannel = 1,
        ChatMessage = 2,
        PrivateChatMessage = 3,
        CreateChatChannel = 4,
        LeaveChannel = 5,

        AcknowledgeSanction = 6,
        AddOrUpdateSanction = 7,
        GetChatIgnores = 8,

        IgnoreUser = 9,
        UnignoreUser = 10,

        SubscribeAllJoinedChannels = 11,
        GetSubscribedChannels = 12,

        GetPublicChannelNames = 13, // Debug: GetPublicChannels
        GetUserExists = 14, // Debug: GetUserExists
        CheckPendingSanctions = 15
    }

    /// <summary>
    /// Unlike the operation codes, 0 is a real code here, so an unset ChatEventCode reads as
    /// DuplicateLogin.
    /// </summary>
    public enum ChatEventCode : byte
    {
        DuplicateLogin = 0,

        /// <summary>
        /// A chat message has been sent by another user
        /// </summary>
        ChatMessage = 1,

        /// <summary>
        /// A private chat message has been sent by another user
        /// </summary>
        PrivateChatMessage = 2,

        /// <summary>
        /// A sanction has been added
        /// </summary>
        Sanction = 3,

        /// <summary>
        /// Another user has joined the room
        /// </summary>
        PlayerJoinedRoom = 4,

        /// <summary>
        /// Another user has left the room
        /// </summary>
        PlayerLeftRoom = 5,

		/// <summary>
		/// States of a user has been changed
		/// </summary>
		PlayerStateUpdate = 6
    }
}
