using System.Collections.Generic;
using System.Text;

namespace Utility
{
	/// <summary>
	/// A dictionary written out for the log: "key=value" pairs parted by commas.
	/// </summary>
	public static class DictionaryExtensions
	{
		public static string ToCommaString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<TKey, TValue> pair in dictionary)
			{
				if (text.Length > 0)
				{
					text.Append(", ");
				}
				text.Append(pair.Key).Append('=').Append(pair.Value);
			}
			return text.ToString();
		}
	}
}
