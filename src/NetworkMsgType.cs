/// <summary>
/// The game's own message types on the connection to the game server, numbered after the
/// engine's (UnityEngine.Networking.MsgType).
/// </summary>
internal static class NetworkMsgType
{
	public const short RobotMotion = 48;

	/// <summary>
	/// A game message, or a chunk of one, that carries a network event.
	/// </summary>
	public const short GameMessage = 49;
}
