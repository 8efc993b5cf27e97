/*
 * A network message that carries an AudioEventKind plus a row and a column, in a fixed five-byte
 * binary layout. SetState fills the fields, Serialize writes them, and Deserialize reads them back
 * in the same order.
 */
using System.IO;

internal sealed class TileState : MessageBase
{
    public AudioEventKind Kind;

    public short Row;

    public short Column;

    public TileState()
    {
    }

    public TileState(byte[] data) : base(data)
    {
    }

    public void SetState(AudioEventKind kind, short row, short column)
    {
        this.Kind = kind;
        this.Row = row;
        this.Column = column;
    }

    public override byte[] Serialize()
    {
        byte[] array;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // The layout is one byte for Kind followed by two little-endian Int16 values;
                // because Kind is cast to a byte, only enum values from 0 to 255 round-trip
                // unchanged.
                binaryWriter.Write((byte)this.Kind);
                binaryWriter.Write(this.Row);
                binaryWriter.Write(this.Column);
                array = memoryStream.ToArray();
            }
        }
        return array;
    }

    public override void Deserialize(byte[] _data)
    {
        using (MemoryStream memoryStream = new MemoryStream(_data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // Reads must follow the order Serialize writes; input shorter than five bytes
                // makes BinaryReader throw EndOfStreamException.
                this.Kind = (AudioEventKind)binaryReader.ReadByte();
                this.Row = binaryReader.ReadInt16();
                this.Column = binaryReader.ReadInt16();
            }
        }
    }
}
