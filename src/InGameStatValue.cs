/// <summary>
/// Pairs a stat id with an unsigned value; both are set only by the constructor.
/// </summary>
internal struct InGameStatValue
{
	public InGameStatValue(InGameStatId gameStatId, uint operation)
	{
		this.gameStatId = gameStatId;
		this.operation = operation;
	}

	public InGameStatId GetStatId()
	{
		return this.gameStatId;
	}

	public uint GetValue()
	{
		return this.operation;
	}

	private InGameStatId gameStatId;

	private uint operation;
}
