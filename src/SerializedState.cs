/*
 * Network message carrying an x and y position, grounded and jumping flags and a stance. It is
 * packed into 11 bytes: two 4-byte floats, two 1-byte booleans and one stance byte. Serialize and
 * Deserialize use the same field order, so a change to one must be matched in the other.
 */
using System;
using System.IO;

internal sealed class SerializedState : MessageBase
{
	public float[] Coordinates = new float[2];

	public bool Grounded;

	public bool Jumping;

	public int Stance;

	public SerializedState(byte[] data) : base(data)
	{
	}

	public SerializedState()
	{
	}

	public void SetValues(float x, float y, bool grounded, bool jumping, int stance)
	{
		this.Coordinates[0] = x;
		this.Coordinates[1] = y;
		this.Grounded = grounded;
		this.Jumping = jumping;
		this.Stance = stance;
	}

	public override byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] result;
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			try
			{
				for (int i = 0; i < 2; i++)
				{
					binaryWriter.Write(this.Coordinates[i]);
				}
				binaryWriter.Write(this.Grounded);
				binaryWriter.Write(this.Jumping);
				// Stance is narrowed to one byte, e.g. 300 becomes 44 and -1 becomes 255, so only
				// 0 to 255 survive a round trip.
				binaryWriter.Write((byte)this.Stance);
				result = memoryStream.ToArray();
			}
			finally
			{
				((IDisposable)binaryWriter).Dispose();
			}
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		// Data shorter than 11 bytes makes a read throw EndOfStreamException, and bytes beyond the
		// eleventh are ignored.
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			try
			{
				for (int i = 0; i < 2; i++)
				{
					this.Coordinates[i] = binaryReader.ReadSingle();
				}
				this.Grounded = binaryReader.ReadBoolean();
				this.Jumping = binaryReader.ReadBoolean();
				this.Stance = (int)binaryReader.ReadByte();
			}
			finally
			{
				((IDisposable)binaryReader).Dispose();
			}
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}
}
