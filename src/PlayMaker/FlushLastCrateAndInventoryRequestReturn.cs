namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="FlushLastCrateAndInventoryRequest"/>.
	/// </summary>
	public class FlushLastCrateAndInventoryRequestReturn : IPlaymakerRequestReturnResults
	{
		/// <summary>
		/// Carries no data; its arrival alone signals that the flush is done.
		/// </summary>
		public FlushLastCrateAndInventoryRequestReturn ()
		{
		}
		
		public void SetDefaultReturnResults ()
		{
		}
	}
}
