using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// String helpers: the encoding of the credentials that the login screen remembers, hashes, and
/// the wrapping of long messages.
/// </summary>
internal static class StringUtil
{
	private static readonly byte[] Key = Encoding.UTF8.GetBytes("credentials");

	/// <summary>
	/// A reversible encoding for storage; the empty string stays empty.
	/// </summary>
	public static string Encrypt(string text)
	{
		return Convert.ToBase64String(Mask(Encoding.UTF8.GetBytes(text)));
	}

	public static string Decrypt(string text)
	{
		return Encoding.UTF8.GetString(Mask(Convert.FromBase64String(text)));
	}

	private static byte[] Mask(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
			bytes[i] ^= Key[i % Key.Length];
		return bytes;
	}

	public static string CalculateMD5Hash(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder builder = new StringBuilder(hash.Length * 2);
		for (int i = 0; i < hash.Length; i++)
			builder.Append(hash[i].ToString("x2"));
		return builder.ToString();
	}

	/// <summary>
	/// Cuts the text to maxLength characters and breaks it into lines of at most lineLength, at the
	/// last space before the limit where there is one.
	/// </summary>
	public static string Wrap(string text, int lineLength, int maxLength)
	{
		if (text.Length > maxLength)
			text = text.Substring(0, maxLength);
		StringBuilder builder = new StringBuilder(text.Length + text.Length / lineLength);
		int start = 0;
		while (text.Length - start > lineLength)
		{
			int end = text.LastIndexOf(' ', start + lineLength, lineLength);
			if (end <= start)
			{
				builder.Append(text, start, lineLength).Append('\n');
				start += lineLength;
			}
			else
			{
				builder.Append(text, start, end - start).Append('\n');
				start = end + 1;
			}
		}
		return builder.Append(text, start, text.Length - start).ToString();
	}
}
