/*
 * Player stats entry with an index and a weight. The index starts at -1 until SetIndex is called,
 * and the weight starts at 0.
 */
using System.Diagnostics;

internal sealed class ProgressInfo : PlayerStatsBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float weight;

	public ProgressInfo()
	{
		this.SetIndex(-1);
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		this.index = value;
	}

	public float GetWeight()
	{
		return this.weight;
	}

	public void SetWeight(float value)
	{
		this.weight = value;
	}
}
