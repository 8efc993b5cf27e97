/*
 * Return payload with one crate count. It is 0 by default and after SetDefaultReturnResults, and
 * is otherwise taken from the constructor argument.
 */
namespace PlayMaker
{
	/// <summary>
	/// Result of a <see cref="GetNumCratesRemainingRequest"/>.
	/// </summary>
	public class GetNumCratesRemainingRequestResult : IPlaymakerRequestReturnResults
	{
		public int Count;
		
		public GetNumCratesRemainingRequestResult ()
		{
			Count = 0;
		}

		public GetNumCratesRemainingRequestResult (int count)
		{
			Count = count;
		}

		public void SetDefaultReturnResults ()
		{
			Count = 0;
		}
	}
}
