using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial with one flag a cube category, in the categories' order, saying which may be used.
	/// </summary>
	public class ToggleCubeCategoryAvailabilitiesNodeInputParameters : CommandParametersBase
	{
		private bool[] m_Toggles;

		public ToggleCubeCategoryAvailabilitiesNodeInputParameters (bool[] toggles)
		{
			m_Toggles = toggles;
		}

		/// <summary>
		/// Carries only the toggles; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(bool[])) {
				return (T)(object)m_Toggles;
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
