using System.Text;

/// <summary>
/// Joins strings for log lines and labels with one builder, without the intermediate strings
/// of repeated +.
/// </summary>
internal static class FastConcatUtility
{
	public static string FastConcat(params string[] parts)
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < parts.Length; i++)
		{
			builder.Append(parts[i]);
		}
		return builder.ToString();
	}

	public static string FastConcat<T>(string head, T tail)
	{
		return new StringBuilder(head).Append(tail).ToString();
	}
}
