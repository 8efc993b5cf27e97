namespace PlayMaker
{
	/// <summary>
	/// Input of a request that asks without parameters.
	/// </summary>
	public class PlaymakerRequestEmptyInputParameters : IPlaymakerRequestInputParameters
	{
		public void Clear()
		{
		}
	}
}
