/*
 * Carries the cube index to look up. Its explicit Clear resets the index to 0.
 */
using LootingActions;

namespace PlayMaker
{
	public class GetCubeIsPremiumRequestInputParameters : IPlaymakerRequestInputParameters
	{
		public GetCubeIsPremiumRequestInputParameters (int index)
		{
			CubeIndex = index;
		}
		
		public int CubeIndex;
		
		void IPlaymakerRequestInputParameters.Clear ()
		{
			CubeIndex = 0;
		}
	}
}
