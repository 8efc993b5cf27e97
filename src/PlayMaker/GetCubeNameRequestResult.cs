/*
 * Return payload with one name string. The parameterless constructor and SetDefaultReturnResults
 * both use the literal "boombot", so a default result carries that rather than null.
 */
using LootingActions;

namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="GetCubeNameRequest"/>.
	/// </summary>
	public class GetCubeNameRequestResult : IPlaymakerRequestReturnResults
	{
		public string CubeName;
		
		public GetCubeNameRequestResult ()
		{
			CubeName = "boombot";
		}

		public GetCubeNameRequestResult (string name)
		{
			CubeName = name;
		}

		public void SetDefaultReturnResults ()
		{
			CubeName = "boombot";
		}
	}
}
