namespace Mothership.Recycler
{
	/// <summary>
	/// Keys of the recycler's texts in the string table; each key is its own name.
	/// </summary>
	internal static class StringTableIds
	{
		public const string IdRecyclerConfirmationText = nameof(IdRecyclerConfirmationText);
		public const string IdRecyclerInfoTitle = nameof(IdRecyclerInfoTitle);
		public const string IdRecyclerInfoText = nameof(IdRecyclerInfoText);
	}
}
