/// <summary>
/// Audio event handler that reports the fixed event index 127.
/// </summary>
internal sealed class FixedCodeRequest : AudioEventHandler
{
	protected override int GetAudioEventIndex()
	{
		return 127;
	}
}
