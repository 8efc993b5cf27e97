/*
 * Carries the cube index whose name is wanted. Its explicit Clear resets the index to 0.
 */
using LootingActions;

namespace PlayMaker
{
	public class GetCubeNameRequestInputParameters : IPlaymakerRequestInputParameters
	{
		public GetCubeNameRequestInputParameters (int index)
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
