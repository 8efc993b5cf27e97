/// <summary>
/// Holds a Min and a Max float. The constructor sets both and does not check their order.
/// </summary>
internal struct FloatRange
{
	public FloatRange(float inMin, float inMax)
	{
		this.Min = inMin;
		this.Max = inMax;
	}

	public float Min;

	public float Max;
}
