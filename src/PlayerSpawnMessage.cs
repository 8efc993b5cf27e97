/*
 * Network message for a player spawn: two ids, a name, a score, and position, rotation and
 * velocity. Serialize packs playerId and teamId into one byte each, the name as a 4-byte length
 * followed by its ASCII bytes, and the score as 4 bytes. Position, rotation and velocity follow as
 * three 16-bit values each from the Compression helpers. The total is 28 bytes plus the name
 * length; for example, the name "Bob" gives 31 bytes. Deserialize reads the same layout in the
 * same order, so any change to one side must be mirrored in the other.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

internal sealed class PlayerSpawnMessage : MessageBase
{
	public int playerId;

	public int teamId;

	public Vector3 position;

	public Quaternion rotation;

	public string name;

	public int score;

	public Vector3 velocity;

	public PlayerSpawnMessage(byte[] data) : base(data)
	{
	}

	public PlayerSpawnMessage(int _healthNow, int _healthEnd, Vector3 _position, Quaternion _rotation, string _prefab, int _numChildren, Vector3 _linearVelocity)
	{
		this.playerId = _healthNow;
		this.teamId = _healthEnd;
		this.name = _prefab;
		this.score = _numChildren;
		this.position = _position;
		this.rotation = _rotation;
		this.velocity = _linearVelocity;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// The casts keep only the low 8 bits, so ids outside 0 to 255 wrap; for example, 300
			// is written as 44.
			memoryStream.WriteByte((byte)this.playerId);
			memoryStream.WriteByte((byte)this.teamId);
			ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
			// Writes the character count. ASCII uses one byte per character, so this also equals
			// the byte count that follows. ASCIIEncoding turns non-ASCII characters into '?', and
			// a null name throws here.
			memoryStream.Write(BitConverter.GetBytes(this.name.Length), 0, 4);
			memoryStream.Write(aSCIIEncoding.GetBytes(this.name), 0, this.name.Length);
			memoryStream.Write(BitConverter.GetBytes(this.score), 0, 4);
			Compression.CubeVector cubeVector = Compression.CompressVector(this.position, Compression.FloatPrecision.Position);
			Compression.PackedRotation packedRotation = Compression.CompressRotation(this.rotation, Compression.FloatPrecision.Rotation);
			// Two bytes per component are written, matching the ReadInt16 calls on the reading
			// side.
			memoryStream.Write(BitConverter.GetBytes(cubeVector.x), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(cubeVector.y), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(cubeVector.z), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(packedRotation.x), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(packedRotation.y), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(packedRotation.z), 0, 2);
			// Velocity is compressed with the Position precision setting, the same one used for
			// the position vector.
			Compression.CubeVector velocityVector = Compression.CompressVector(this.velocity, Compression.FloatPrecision.Position);
			memoryStream.Write(BitConverter.GetBytes(velocityVector.x), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(velocityVector.y), 0, 2);
			memoryStream.Write(BitConverter.GetBytes(velocityVector.z), 0, 2);
			result = memoryStream.ToArray();
		}
		return result;
	}

	public override void Deserialize(byte[] json)
	{
		using (MemoryStream memoryStream = new MemoryStream(json))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// ReadByte gives 0 to 255, so a negative id comes back positive; -1 is read as
				// 255.
				this.playerId = (int)binaryReader.ReadByte();
				this.teamId = (int)binaryReader.ReadByte();
				// BinaryReader.ReadInt32 reads little-endian, while the writer's
				// BitConverter.GetBytes uses the machine's byte order. The two agree on
				// little-endian machines.
				int count = binaryReader.ReadInt32();
				ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
				this.name = aSCIIEncoding.GetString(binaryReader.ReadBytes(count));
				this.score = binaryReader.ReadInt32();
				Compression.CubeVector cubeVector = new Compression.CubeVector();
				Compression.PackedRotation packedRotation = new Compression.PackedRotation();
				cubeVector.x = binaryReader.ReadInt16();
				cubeVector.y = binaryReader.ReadInt16();
				cubeVector.z = binaryReader.ReadInt16();
				packedRotation.x = binaryReader.ReadInt16();
				packedRotation.y = binaryReader.ReadInt16();
				packedRotation.z = binaryReader.ReadInt16();
				// Decompression runs only after all six 16-bit values are read, keeping the read
				// order equal to the write order.
				this.position = Compression.DecompressVector(cubeVector, Compression.FloatPrecision.Position);
				this.rotation = Compression.DecompressRotation(packedRotation, Compression.FloatPrecision.Rotation);
				Compression.CubeVector velocityVector = new Compression.CubeVector
				{
					x = binaryReader.ReadInt16(),
					y = binaryReader.ReadInt16(),
					z = binaryReader.ReadInt16()
				};
				this.velocity = Compression.DecompressVector(velocityVector, Compression.FloatPrecision.Position);
			}
		}
	}
}
