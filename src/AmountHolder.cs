/// <summary>
/// Holds one float that GetTime returns and SetTime overwrites unchecked.
/// </summary>
internal sealed class AmountHolder : InputFeed
{
	private float amount;

	public float GetTime()
	{
		return amount;
	}

	public void SetTime(float value)
	{
		amount = value;
	}
}
