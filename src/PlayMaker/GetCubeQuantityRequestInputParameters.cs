/*
 * Carries the cube index whose quantity is wanted. Its explicit Clear resets the index to 0.
 */
using UnityEngine;
using LootingActions;

namespace PlayMaker
{
	public class GetCubeQuantityRequestInputParameters : IPlaymakerRequestInputParameters
	{
		public GetCubeQuantityRequestInputParameters (int index)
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
