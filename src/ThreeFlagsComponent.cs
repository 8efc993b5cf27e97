/// <summary>
/// Holds three independent boolean flags, all cleared at construction, each exposed through a
/// matching get and set method pair.
/// </summary>
internal sealed class ThreeFlagsComponent : IThreeFlagsComponent
{
	public ThreeFlagsComponent()
	{
		this.SetFlagOne(false);
		this.SetFlagTwo(false);
		this.SetFlagThree(false);
	}

	public bool GetFlagOne()
	{
		return this.flagOne;
	}

	public void SetFlagOne(bool value)
	{
		this.flagOne = value;
	}

	public bool GetFlagTwo()
	{
		return this.flagTwo;
	}

	public void SetFlagTwo(bool value)
	{
		this.flagTwo = value;
	}

	public bool GetFlagThree()
	{
		return this.flagThree;
	}

	public void SetFlagThree(bool value)
	{
		this.flagThree = value;
	}

	private bool flagOne;

	private bool flagTwo;

	private bool flagThree;
}
