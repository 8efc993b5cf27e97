/*
 * Network message carrying a player's ids, name, machine id and pose. Serialize writes a fixed
 * field order with position and rotation compressed, and Deserialize reads the same order back, so
 * the two methods must change together.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal sealed class PlayerSyncData : MessageBase
{
	public int playerId;
	public int teamId;
	public Vector3 position;
	public Quaternion rotation;
	public string playerName;
	public int machineId;
	public Dictionary<uint, int> cubeStates = new Dictionary<uint, int>();

	public PlayerSyncData(byte[] data) : base(data)
	{
	}

	public PlayerSyncData(Dictionary<uint, int> cubeStates, int playerId, int teamId, Vector3 position, Quaternion rotation, string playerName, int machineId)
	{
		this.cubeStates = cubeStates;
		this.playerId = playerId;
		this.teamId = teamId;
		this.playerName = playerName;
		this.machineId = machineId;
		this.position = position;
		this.rotation = rotation;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			// Ids are written as one byte each, so only 0–255 survive a round trip; for example,
			// playerId 300 is written as 44 and read back as 44.
			writer.Write((byte)playerId);
			writer.Write((byte)teamId);
			// BinaryWriter prefixes the string with its length, which ReadString uses to know how
			// many bytes to consume.
			writer.Write(playerName);
			writer.Write(machineId);
			// Deserialize reads each packed component back with ReadInt16, so these writes must
			// stay 16-bit and in x, y, z order.
			Compression.CubeVector packedPosition = Compression.CompressVector(position, Compression.FloatPrecision.Position);
			writer.Write(packedPosition.x);
			writer.Write(packedPosition.y);
			writer.Write(packedPosition.z);
			Compression.PackedRotation packedRotation = Compression.CompressRotation(rotation, Compression.FloatPrecision.Rotation);
			writer.Write(packedRotation.x);
			writer.Write(packedRotation.y);
			writer.Write(packedRotation.z);
			return stream.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		using (BinaryReader reader = new BinaryReader(stream))
		{
			playerId = reader.ReadByte();
			teamId = reader.ReadByte();
			playerName = reader.ReadString();
			machineId = reader.ReadInt32();
			Compression.CubeVector packedPosition = new Compression.CubeVector();
			packedPosition.x = reader.ReadInt16();
			packedPosition.y = reader.ReadInt16();
			packedPosition.z = reader.ReadInt16();
			position = Compression.DecompressVector(packedPosition, Compression.FloatPrecision.Position);
			Compression.PackedRotation packedRotation = new Compression.PackedRotation();
			packedRotation.x = reader.ReadInt16();
			packedRotation.y = reader.ReadInt16();
			packedRotation.z = reader.ReadInt16();
			rotation = Compression.DecompressRotation(packedRotation, Compression.FloatPrecision.Rotation);
		}
	}
}
