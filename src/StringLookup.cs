/// <summary>
/// The strings that the code hides behind a number. They are not kept here: each number gives a
/// placeholder made from it, the same one each time, so that lookups, keys and comparisons made
/// with it stay consistent.
/// </summary>
internal static class StringLookup
{
	internal static string Lookup(int number)
	{
		return "#" + number.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	internal static string Lookup(uint number)
	{
		return Lookup((int)number);
	}
}
