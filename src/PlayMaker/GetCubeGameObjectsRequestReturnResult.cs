/*
 * Return payload with an untyped array of cube objects plus regular and premium counts.
 * SetDefaultReturnResults sets the array to null and both counts to zero.
 */
using System;

namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="GetCubeGameObjectsRequest"/>.
	/// </summary>
	public class GetCubeGameObjectsRequestReturnResult : IPlaymakerRequestReturnResults
	{
		public Array cubeGameObjects;
		public int numberOfRegularCubesInCrate;
		public int numberOfPremiumCubesInCrate;
		
		public GetCubeGameObjectsRequestReturnResult ()
		{
		}

		public void SetDefaultReturnResults ()
		{
			cubeGameObjects = null;
			numberOfRegularCubesInCrate = 0;
			numberOfPremiumCubesInCrate = 0;
		}
	}
}
