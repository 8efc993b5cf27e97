/*
 * Holds a session key and a nonce given to the constructor and exposes them through getters. The
 * private setters keep them fixed after construction. The arrays are stored by reference, not
 * copied.
 */
using System.Diagnostics;

internal sealed class EncryptionKeys
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] sessionKey;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] nonce;

	public EncryptionKeys(byte[] byteArray1, byte[] byteArray2)
	{
		this.SetSessionKey(byteArray1);
		this.SetNonce(byteArray2);
	}

	public byte[] GetSessionKey()
	{
		return this.sessionKey;
	}

	private void SetSessionKey(byte[] value)
	{
		this.sessionKey = value;
	}

	public byte[] GetNonce()
	{
		return this.nonce;
	}

	private void SetNonce(byte[] value)
	{
		this.nonce = value;
	}
}
