/// <summary>
/// Holds a count and a tick value that are set once in the constructor through private setters and
/// afterwards can only be read.
/// </summary>
internal sealed class CountdownState
{
	public CountdownState(int count, uint ticks)
	{
		this.SetTicks(ticks);
		this.SetCount(count);
	}

	public uint GetTicks()
	{
		return this.ticks;
	}

	private void SetTicks(uint value)
	{
		this.ticks = value;
	}

	public int GetCount()
	{
		return this.count;
	}

	private void SetCount(int value)
	{
		this.count = value;
	}

	private uint ticks;
	private int count;
}
