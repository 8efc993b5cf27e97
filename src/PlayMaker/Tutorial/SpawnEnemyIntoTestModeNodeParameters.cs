using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to spawn the other players of the test as enemies.
	/// </summary>
	public class SpawnEnemyIntoTestModeNodeParameters : CommandParametersBase
	{
		public SpawnEnemyIntoTestModeNodeParameters ()
		{
		}

		/// <summary>
		/// Carries no input, so any parameter lookup throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			throw new Exception ("not implemented");
		}
	}
}
