namespace PlayMaker
{
	/// <summary>
	/// contains the result for getting the tutorial stage.
	/// </summary>
	public class GetTutorialStagePlaymakerRequestResult : IPlaymakerRequestReturnResults
	{
		public int Stage;
		
		public GetTutorialStagePlaymakerRequestResult ()
		{
			// Zero is the default stage when nothing is reported.
			Stage = 0;
		}

		public GetTutorialStagePlaymakerRequestResult (int a)
		{
			Stage = a;
		}

		public void SetDefaultReturnResults ()
		{
			Stage = 0;
		}
	}
}
