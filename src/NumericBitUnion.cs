/*
 * Overlays a long and a double on the same eight bytes, so writing one field reinterprets its bits
 * as the other; a DoubleValue of 1.0 reads as LongBits 0x3FF0000000000000.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Explicit)]
internal struct NumericBitUnion
{
    [FieldOffset(0)]
    public long LongBits;

    [FieldOffset(0)]
    public double DoubleValue;

    public NumericBitUnion(double value)
    {
        LongBits = 0;
        DoubleValue = value;
    }

    public NumericBitUnion(long value)
    {
        DoubleValue = 0;
        LongBits = value;
    }

    public void SetLongBits(long value)
    {
        DoubleValue = 0;
        LongBits = value;
    }
}
