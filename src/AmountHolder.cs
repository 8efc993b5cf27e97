internal sealed class AmountHolder : InputFeed
{
	private float amount;

	public float GetAmount()
	{
		return amount;
	}

	public void SetAmount(float value)
	{
		amount = value;
	}
}
