namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="CheckActiveScreensRequest"/>.
	/// </summary>
	public class CheckActiveScreensRequestReturn : IPlaymakerRequestReturnResults
	{
		public CheckActiveScreensRequestReturn ()
		{
			IsScreenActive = false;
		}

		public CheckActiveScreensRequestReturn (bool a)
		{
			IsScreenActive = a;
		}

		/// <summary>
		/// True when the inventory screen is the one shown.
		/// </summary>
		public bool IsScreenActive;

		public void SetDefaultReturnResults ()
		{
			IsScreenActive = false;
		}
	}
}
