using System;

namespace PlayMaker
{
	/// <summary>
	/// Sent by the crate screen's FSM when the player receives one cube of the crate: its index.
	/// </summary>
	public class ReceiveSingleCubeNodeInputParameters : CommandParametersBase
	{
		private int m_CubeIndex;

		public ReceiveSingleCubeNodeInputParameters (int cubeIndex)
		{
			m_CubeIndex = cubeIndex;
		}

		/// <summary>
		/// int gives the cube's index; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(int)) {
				return (T)(object)m_CubeIndex;
			}
			throw new Exception ("not implemented");
		}
	}
}
