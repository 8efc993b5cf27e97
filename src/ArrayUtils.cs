/// <summary>
/// Helpers for arrays.
/// </summary>
internal static class ArrayUtils
{
	/// <summary>
	/// A copy of the array in a random order, each order as likely as any other; the array given
	/// keeps its order.
	/// </summary>
	public static T[] Shuffle<T>(T[] values)
	{
		T[] shuffled = (T[])values.Clone();
		for (int i = shuffled.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T value = shuffled[i];
			shuffled[i] = shuffled[j];
			shuffled[j] = value;
		}
		return shuffled;
	}
}
