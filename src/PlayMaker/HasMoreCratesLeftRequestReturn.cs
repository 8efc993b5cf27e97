/*
 * Return payload pairing a has-more flag with a remaining count, set independently.
 * HasMoreCratesToUnlockNode branches on the flag alone and only stores the count. Both reset to
 * false and 0.
 */
namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="HasMoreCratesLeftRequest"/>.
	/// </summary>
	public class HasMoreCratesLeftRequestReturn : IPlaymakerRequestReturnResults
	{
		public HasMoreCratesLeftRequestReturn ()
		{
			HasMoreCrates = false;
			NumCratesLeft = 0;
		}
		
		public HasMoreCratesLeftRequestReturn (bool hasMoreCrates, int numCratesLeft)
		{
			HasMoreCrates = hasMoreCrates;
			NumCratesLeft = numCratesLeft;
		}
		
		public bool HasMoreCrates;
		public int NumCratesLeft;
		
		public void SetDefaultReturnResults ()
		{
			HasMoreCrates = false;
			NumCratesLeft = 0;
		}
	}
}
