using System.Collections.Generic;
using System.IO;

/// <summary>
/// Per player, how many cubes of each type a bonus counts (destroyed, healed or protected),
/// sent to the server as one message: the number of players, then for each the player id, the
/// number of cube types and the pairs of cube type and count.
/// </summary>
internal class DestroyCubesRequest : MessageBase
{
	private Dictionary<int, Dictionary<uint, uint>> counters;

	public DestroyCubesRequest(Dictionary<int, Dictionary<uint, uint>> counters)
	{
		Init(counters);
	}

	public DestroyCubesRequest(byte[] data) : base(data)
	{
	}

	protected void Init(Dictionary<int, Dictionary<uint, uint>> counters)
	{
		this.counters = counters;
	}

	public Dictionary<int, Dictionary<uint, uint>> nfv()
	{
		return counters;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(counters.Count);
			foreach (KeyValuePair<int, Dictionary<uint, uint>> player in counters)
			{
				writer.Write(player.Key);
				writer.Write(player.Value.Count);
				foreach (KeyValuePair<uint, uint> cube in player.Value)
				{
					writer.Write(cube.Key);
					writer.Write(cube.Value);
				}
			}
			writer.Flush();
			return stream.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		counters = new Dictionary<int, Dictionary<uint, uint>>();
		using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
		{
			int players = reader.ReadInt32();
			for (int i = 0; i < players; i++)
			{
				int playerId = reader.ReadInt32();
				int cubeTypes = reader.ReadInt32();
				Dictionary<uint, uint> cubes = new Dictionary<uint, uint>(cubeTypes);
				for (int j = 0; j < cubeTypes; j++)
				{
					uint cubeType = reader.ReadUInt32();
					cubes[cubeType] = reader.ReadUInt32();
				}
				counters[playerId] = cubes;
			}
		}
	}
}
