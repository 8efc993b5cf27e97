/*
 * Input parameters with no fields, whose explicit Clear does nothing.
 */
using LootingActions;

namespace PlayMaker
{
	public class GetCubeGameObjectsRequestInputParameters : IPlaymakerRequestInputParameters
	{
		void IPlaymakerRequestInputParameters.Clear ()
		{
		}
	}
}
