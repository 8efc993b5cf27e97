namespace PlayMaker
{
	/// <summary>
	/// PlayMaker request return for getting the current cube selected.
	/// </summary>
	public class GetCurrentCubeSelectedPlaymakerRequestResult : IPlaymakerRequestReturnResults
	{
		public string currentCubeSelected;

		public GetCurrentCubeSelectedPlaymakerRequestResult ()
		{
			// Defaults to an empty string rather than null, so readers need no null check on a
			// defaulted result.
			currentCubeSelected = string.Empty;
		}

		public GetCurrentCubeSelectedPlaymakerRequestResult (string a)
		{
			currentCubeSelected = a;
		}

		public void SetDefaultReturnResults ()
		{
			currentCubeSelected = string.Empty;
		}
	}
}
