using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to highlight a cube type, or to stop highlighting it.
	/// </summary>
	public class ToggleCubeHighlightingNodeInputParameters : CommandParametersBase
	{
		private CubeTypeID m_CubeType;
		private bool m_Enable;

		public ToggleCubeHighlightingNodeInputParameters (CubeTypeID cubeType, bool enable)
		{
			m_CubeType = cubeType;
			m_Enable = enable;
		}

		/// <summary>
		/// Carries only the cubeType and enable; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(CubeTypeID)) {
				return (T)(object)m_CubeType;
			} else if (typeof(T) == typeof(bool)) {
				return (T)(object)m_Enable;
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
