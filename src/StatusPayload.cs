/*
 * Two-byte message carrying a pair of slot values. The int constructor stores aiSlot as the first
 * value and playerSlot as the second. Serialize writes the second value before the first, so the
 * byte order is player slot then AI slot, and Deserialize reads them back in that same order.
 */
using System.Diagnostics;
using System.IO;

internal sealed class StatusPayload : MessageBase
{
    public int GetFirstValue()
    {
        return this.firstValue;
    }

    private void SetFirstValue(int value)
    {
        this.firstValue = value;
    }

    public int GetSecondValue()
    {
        return this.secondValue;
    }

    private void SetSecondValue(int value)
    {
        this.secondValue = value;
    }

    public StatusPayload(int playerSlot, int aiSlot)
    {
        this.SetFirstValue(aiSlot);
        this.SetSecondValue(playerSlot);
    }

    public StatusPayload(byte[] b)
        : base(b)
    {
    }

    public override byte[] Serialize()
    {
        using (var currentStream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(currentStream))
            {
                // Convert.ToByte throws OverflowException outside 0 to 255, so each slot must fit
                // one byte; playerSlot 3 and aiSlot 7 serialize to {3, 7}.
                writer.Write(System.Convert.ToByte(this.GetSecondValue()));
                writer.Write(System.Convert.ToByte(this.GetFirstValue()));

                return currentStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] b)
    {
        using (var currentStream = new MemoryStream(b))
        {
            using (BinaryReader reader = new BinaryReader(currentStream))
            {
                // A buffer shorter than two bytes makes ReadByte throw EndOfStreamException; bytes
                // past the second are ignored.
                this.SetSecondValue(System.Convert.ToInt32(reader.ReadByte()));
                this.SetFirstValue(System.Convert.ToInt32(reader.ReadByte()));
            }
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int firstValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int secondValue;
}
