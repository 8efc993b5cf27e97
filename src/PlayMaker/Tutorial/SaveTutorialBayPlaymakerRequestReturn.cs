namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Return for a <see cref="SaveTutorialBayPlaymakerRequest"/>.
	/// </summary>
	public class SaveTutorialBayPlaymakerRequestReturn : IPlaymakerRequestReturnResults
	{
		/// <summary>
		/// Carries no data; its arrival alone signals that the bay is saved.
		/// </summary>
		public SaveTutorialBayPlaymakerRequestReturn ()
		{
		}

		public void SetDefaultReturnResults ()
		{
		}
	}
}
