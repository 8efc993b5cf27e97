using System.IO;

/// <summary>
/// How a machine heals itself: the seconds it waits after damage before healing starts, and the
/// seconds a heal from nothing to full takes. The server sends the two as floats, in that order.
/// </summary>
internal sealed class AutoRegenHealthSettingsData
{
	public readonly float secondsToWaitForHeal;
	public readonly float secondsToFullHeal;

	public AutoRegenHealthSettingsData(byte[] data)
	{
		using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
		{
			secondsToWaitForHeal = reader.ReadSingle();
			secondsToFullHeal = reader.ReadSingle();
		}
	}

	public AutoRegenHealthSettingsData(AutoRegenHealthSettingsData other)
	{
		secondsToWaitForHeal = other.secondsToWaitForHeal;
		secondsToFullHeal = other.secondsToFullHeal;
	}
}
