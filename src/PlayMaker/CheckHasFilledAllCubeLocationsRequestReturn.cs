/*
 * Holds one flag saying whether every cube location is filled. It is false by default and after
 * SetDefaultReturnResults, and the bool constructor sets it directly.
 */
namespace PlayMaker
{
	/// <summary>
	/// return structure for A PlayMaker command.
	/// </summary>
	public class CheckHasFilledAllCubeLocationsRequestReturn : IPlaymakerRequestReturnResults
	{
		public CheckHasFilledAllCubeLocationsRequestReturn ()
		{
			HasFilledAllLocations = false;
		}
		
		public CheckHasFilledAllCubeLocationsRequestReturn (bool a)
		{
			HasFilledAllLocations = a;
		}
		
		public bool HasFilledAllLocations;
		
		public void SetDefaultReturnResults ()
		{
			HasFilledAllLocations = false;
		}
	}
}
