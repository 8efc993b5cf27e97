/// <summary>
/// Audio event handler that always returns the code 127.
/// </summary>
internal sealed class FixedCodeRequest : AudioEventHandler
{
	protected override int __n02634b4907167c05c308cbad()
	{
		return 127;
	}
}
