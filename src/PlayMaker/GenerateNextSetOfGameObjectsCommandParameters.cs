/*
 * Carries one FsmInt mask for a command. GetInputParameters<int> reads the mask's current Value,
 * GetInputParameters<FsmInt> returns the variable itself, and any other type throws.
 */
using System;
using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// Generate the next set of game objects. Command parameters.
	/// </summary>
	public class GenerateNextSetOfGameObjectsCommandParameters : CommandParametersBase
	{
		private FsmInt m_Mask;

		public GenerateNextSetOfGameObjectsCommandParameters (FsmInt mask)
		{
			m_Mask = mask;
		}

		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(int)) {
				return (T)(object)(m_Mask.Value);
			} else if (typeof(T) == typeof(FsmInt)) {
				return (T)(object)(m_Mask);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
