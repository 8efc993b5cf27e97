using System;

/// <summary>
/// A network event about one player: the player's id as an int32, 4 bytes in all.
/// </summary>
internal sealed class RemoteEvent : MessageBase
{
	public int playerId;

	public RemoteEvent(int playerId)
	{
		this.playerId = playerId;
	}

	public RemoteEvent(byte[] data) : base(data)
	{
	}

	public override byte[] Serialize()
	{
		return BitConverter.GetBytes(playerId);
	}

	public override void Deserialize(byte[] data)
	{
		playerId = BitConverter.ToInt32(data, 0);
	}
}
