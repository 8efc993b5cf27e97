/// <summary>
/// The sizes that the splitting of messages into packets allows for.
/// </summary>
internal static class NetworkMessageInfo
{
	/// <summary>
	/// The header of a game message: its event type, message id, chunk index and chunk count.
	/// </summary>
	public const ushort HEADER_SIZE = sizeof(ushort) + sizeof(uint) + sizeof(ushort) + sizeof(ushort);

	/// <summary>
	/// What the transport adds to each message it sends: the message's type and length.
	/// </summary>
	public const ushort PAYLOAD = sizeof(short) + sizeof(ushort);
}
