/*
 * Network message for a map ping, carrying two ids, a ping type and a position in a fixed 36-byte
 * layout. Serialize writes the three ints as 4 bytes each and the position components, widened to
 * double, as 8 bytes each, all through BitConverter in the machine's byte order. Deserialize reads
 * the same fields in the same order and narrows the doubles back to float, so the two methods must
 * change together.
 */
using System;
using System.IO;
using Simulation;
using UnityEngine;

internal sealed class PingMessage : MessageBase
{
	public int playerId;

	public int targetId;

	public PingType pingType;

	public Vector3 position;

	public PingMessage(int positionX, int positionY, PingType pingType, Vector3 _nearestPosition)
	{
		this.playerId = positionX;
		this.targetId = positionY;
		this.pingType = pingType;
		this.position = _nearestPosition;
	}

	public PingMessage(byte[] json) : base(json)
	{
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, which
				// lets the reader use fixed ReadBytes counts.
				binaryWriter.Write(BitConverter.GetBytes(this.playerId));
				binaryWriter.Write(BitConverter.GetBytes(this.targetId));
				binaryWriter.Write(BitConverter.GetBytes((int)this.pingType));
				binaryWriter.Write(BitConverter.GetBytes((double)this.position.x));
				binaryWriter.Write(BitConverter.GetBytes((double)this.position.y));
				binaryWriter.Write(BitConverter.GetBytes((double)this.position.z));
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] json)
	{
		using (MemoryStream memoryStream = new MemoryStream(json))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// With a buffer shorter than 36 bytes, ReadBytes returns fewer bytes than asked
				// and BitConverter throws ArgumentException.
				this.playerId = BitConverter.ToInt32(binaryReader.ReadBytes(4), 0);
				this.targetId = BitConverter.ToInt32(binaryReader.ReadBytes(4), 0);
				this.pingType = (PingType)BitConverter.ToInt32(binaryReader.ReadBytes(4), 0);
				double x = BitConverter.ToDouble(binaryReader.ReadBytes(8), 0);
				double y = BitConverter.ToDouble(binaryReader.ReadBytes(8), 0);
				double z = BitConverter.ToDouble(binaryReader.ReadBytes(8), 0);
				this.position = new Vector3((float)x, (float)y, (float)z);
			}
		}
	}
}
