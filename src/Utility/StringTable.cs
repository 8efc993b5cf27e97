namespace Utility
{
	/// <summary>
	/// Keys of the string table that are shared by several screens; each key is its own name.
	/// </summary>
	internal static class StringTable
	{
		internal static class Generic
		{
			public const string ERROR_UNKNOWN_SUBTITLE = nameof(ERROR_UNKNOWN_SUBTITLE);
			public const string NET_MESSAGE_UNIMPLEMENTED = nameof(NET_MESSAGE_UNIMPLEMENTED);
		}
	}
}
