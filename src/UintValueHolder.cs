/*
 * Stores a uint value and a uint callback side by side; SetValue only stores the number and never
 * invokes the callback.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct UintValueHolder
{
    private uint value;
    private Action<uint> callback;

    public uint GetValue()
    {
        return this.value;
    }

    public void SetValue(uint newValue)
    {
        this.value = newValue;
    }

    public Action<uint> GetCallback()
    {
        return this.callback;
    }

    public void SetCallback(Action<uint> newCallback)
    {
        this.callback = newCallback;
    }
}
