using System;

namespace PlayMaker
{
	/// <summary>
	/// Sent by the crate screen's FSM to show or hide the side panel of the crate's cubes.
	/// </summary>
	public class ToggleSidePanelNodeCommandParameters : CommandParametersBase
	{
		private bool m_Enabled;

		public ToggleSidePanelNodeCommandParameters (bool enabled)
		{
			m_Enabled = enabled;
		}

		/// <summary>
		/// Carries only the enabled; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(bool)) {
				return (T)(object)m_Enabled;
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
