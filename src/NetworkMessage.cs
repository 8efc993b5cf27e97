/// <summary>
/// A message of the game on the connection to the game server: the network event it carries,
/// and its data, or one chunk of it when the data was split (its message id, index and the
/// number of chunks).
/// </summary>
internal sealed class NetworkMessage
{
	public ushort type;

	public uint msgId;

	public ushort index;

	public ushort total;

	public byte[] data;
}
