/// <summary>
/// Value type holding seven unsigned counters, with a constructor that copies all seven from
/// another instance and a Reset that sets each back to zero.
/// </summary>
internal struct PlayerStatsData
{
	public uint stat1;

	public uint stat2;

	public uint stat3;

	public uint stat4;

	public uint stat5;

	public uint stat6;

	public uint stat7;

	public PlayerStatsData(PlayerStatsData athlete)
	{
		this.stat1 = athlete.stat1;
		this.stat2 = athlete.stat2;
		this.stat3 = athlete.stat3;
		this.stat4 = athlete.stat4;
		this.stat5 = athlete.stat5;
		this.stat6 = athlete.stat6;
		this.stat7 = athlete.stat7;
	}

	public void Reset()
	{
		this.stat1 = 0u;
		this.stat2 = 0u;
		this.stat3 = 0u;
		this.stat4 = 0u;
		this.stat5 = 0u;
		this.stat6 = 0u;
		this.stat7 = 0u;
	}
}
