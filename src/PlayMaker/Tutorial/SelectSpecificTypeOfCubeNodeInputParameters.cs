using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to select one cube type, given by its ID as a hex string.
	/// </summary>
	public class SelectSpecificTypeOfCubeNodeInputParameters : CommandParametersBase
	{
		private string m_HexCubeID;

		public SelectSpecificTypeOfCubeNodeInputParameters (string hexCubeID)
		{
			m_HexCubeID = hexCubeID;
		}

		/// <summary>
		/// Carries only the hex cube ID; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(string)) {
				return (T)(object)(m_HexCubeID);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
