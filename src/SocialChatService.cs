/// <summary>
/// The chat of a pit battle: it joins the battle room's channels as in the other battle modes.
/// </summary>
internal sealed class SocialChatService : BattleRoomGroup
{
}
