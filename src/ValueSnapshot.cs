/// <summary>
/// Holds a flag, a count and a ratio; Set overwrites all three together.
/// </summary>
internal struct ValueSnapshot
{
	public bool HasValue;

	public int Count;

	public float Ratio;

	public void Set(bool hasValue, int count, float ratio)
	{
		HasValue = hasValue;
		Count = count;
		Ratio = ratio;
	}
}
