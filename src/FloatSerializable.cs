/*
 * Wraps one float as a message whose serialized form is the four bytes BinaryWriter writes for it
 * and BinaryReader reads back.
 */
using System.IO;

internal sealed class FloatSerializable : MessageBase
{
	public float Value;

	public FloatSerializable(byte[] arr) : base(arr)
	{
	}

	public FloatSerializable(float _value)
	{
	    Value = _value;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(Value);
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] serializedObject)
	{
		using (MemoryStream memoryStream = new MemoryStream(serializedObject))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Reads only the first four bytes. A shorter array throws EndOfStreamException.
				Value = binaryReader.ReadSingle();
			}
		}
	}
}
