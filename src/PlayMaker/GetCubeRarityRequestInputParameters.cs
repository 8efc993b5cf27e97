/*
 * Carries the cube index whose rarity is wanted. Its explicit Clear resets the index to 0.
 */
using LootingActions;

namespace PlayMaker
{
	public class GetCubeRarityRequestInputParameters : IPlaymakerRequestInputParameters
	{
		public GetCubeRarityRequestInputParameters (int index)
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
