using System.IO;

/// <summary>
/// The game mode settings that the server sends at the start of a match: two values, written
/// one after the other as floats.
/// </summary>
internal sealed class GameModeData : MessageBase
{
	public float jee;

	public float jef;

	public GameModeData(byte[] data) : base(data)
	{
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(jee);
			writer.Write(jef);
			return stream.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
		{
			jee = reader.ReadSingle();
			jef = reader.ReadSingle();
		}
	}
}
