/// <summary>
/// The four display settings of the player's stats that the server sends, in the order it sends
/// them. A copy holds copies of the settings, so changing it leaves the cached stats as they are.
/// </summary>
internal sealed class PlayerStats
{
	private readonly DisplaySettings[] settings;

	public PlayerStats(DisplaySettings first, DisplaySettings second, DisplaySettings third, DisplaySettings fourth)
	{
		settings = new DisplaySettings[] { first, second, third, fourth };
	}

	public PlayerStats(PlayerStats other)
	{
		settings = new DisplaySettings[other.settings.Length];
		for (int i = 0; i < settings.Length; i++)
		{
			settings[i] = new DisplaySettings(other.settings[i]);
		}
	}

	public DisplaySettings GetSetting(int index) { return settings[index]; }
}
