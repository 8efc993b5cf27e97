/*
 * Message holding one stat for a slot, with current, maximum and bonus values. Serialize writes
 * the fields in a fixed order into 14 bytes, and Deserialize reads them back in the same order, so
 * the two must change together.
 */
#region

using System;
using Simulation;

#endregion

internal sealed class InGameStatRecord : MessageBase
{
    private int _slot;

    private InGameStatId _statId;

    private uint _current;

    private uint _maximum;

	private uint _bonus;

	public InGameStatRecord(int slot, InGameStatId statId, uint current, uint maximum, uint bonus)
	{
		Assign(slot, statId, current, maximum, bonus);
	}

	public uint GetBonus()
	{
		return this._bonus;
	}

	private void SetBonus(uint value)
	{
		this._bonus = value;
	}

	public InGameStatRecord(byte[] data) : base(data)
    {
    }

    public int GetSlot()
    {
        return _slot;
    }

    private void SetSlot(int value)
    {
        _slot = value;
    }

	public InGameStatId GetStatId()
    {
        return _statId;
    }

    private void SetStatId(InGameStatId value)
    {
        _statId = value;
    }

	public uint GetCurrent()
    {
        return _current;
    }

    private void SetCurrent(uint value)
    {
        _current = value;
    }

    public uint GetMaximum()
    {
        return _maximum;
    }

    private void SetMaximum(uint value)
    {
        _maximum = value;
    }

    public void Assign(int slot, InGameStatId statId, uint current, uint maximum, uint bonus)
    {
        SetSlot(slot);
        SetStatId(statId);
        SetCurrent(current);
        SetMaximum(maximum);
        SetBonus(bonus);
    }

	public override byte[] Serialize()
	{
		byte[] result;
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		{
			using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
			{
                int slot = GetSlot();
				// Slot and stat id take one byte each; Convert.ToByte throws OverflowException for
				// values outside 0 to 255.
				binaryWriter.Write(System.Convert.ToByte(slot));

				InGameStatId statId = GetStatId();
				binaryWriter.Write(System.Convert.ToByte((uint)statId));

				uint current = GetCurrent();
				// BinaryWriter writes each uint as four little-endian bytes; for example, a
				// current value of 100 becomes 64 00 00 00, after the two single bytes.
				binaryWriter.Write(current);

				uint maximum = GetMaximum();
				binaryWriter.Write(maximum);

				uint bonus = GetBonus();
				binaryWriter.Write(bonus);

				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data))
		{
			using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream))
			{
				// Reads follow the write order: two single bytes, then three four-byte values.
				// Input shorter than 14 bytes makes BinaryReader throw EndOfStreamException.
				int value = System.Convert.ToInt32(binaryReader.ReadByte());
				SetSlot(value);

				var statId = (InGameStatId)System.Convert.ToUInt32(binaryReader.ReadByte());
				SetStatId(statId);

				var current = binaryReader.ReadUInt32();
				SetCurrent(current);

				var maximum = binaryReader.ReadUInt32();
				SetMaximum(maximum);

				var bonus = binaryReader.ReadUInt32();
				SetBonus(bonus);
			}
		}
	}
}
