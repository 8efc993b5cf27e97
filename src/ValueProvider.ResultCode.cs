internal sealed partial class ValueProvider
{
	/// <summary>
	/// The entries that GetData serves, by index.
	/// </summary>
	internal enum ResultCode
	{
		Id,
		Seconds
	}
}
