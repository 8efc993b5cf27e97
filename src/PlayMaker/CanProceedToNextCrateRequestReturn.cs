namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="CanProceedToNextCrateRequest"/>.
	/// </summary>
	public class CanProceedToNextCrateRequestReturn : IPlaymakerRequestReturnResults
	{
		public CanProceedToNextCrateRequestReturn ()
		{
			CanProceed = false;
		}

		public CanProceedToNextCrateRequestReturn (bool a)
		{
			CanProceed = a;
		}

		/// <summary>
		/// Defaults to false, so an unanswered request stays on the current crate.
		/// </summary>
		public bool CanProceed;

		public void SetDefaultReturnResults ()
		{
			CanProceed = false;
		}
	}
}
