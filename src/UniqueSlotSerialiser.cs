/// <summary>
/// Reads and writes unsigned integers for objects that serialise themselves into a message.
/// </summary>
public interface SimpleMessageReader
{
	uint ReadUInt();
}

public interface SimpleMessageWriter
{
	void WriteUInt(uint value);
}

public interface UniqueSlotSerialiser
{
	void Serialise(SimpleMessageWriter writer);
	void DeSerialise(SimpleMessageReader reader);
}
