using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to show or hide the build mode's shortcut hints.
	/// </summary>
	public class ToggleShortcutHintsVisibilityCommandParameters : CommandParametersBase
	{
		private bool m_EnableHints;

		public ToggleShortcutHintsVisibilityCommandParameters (bool enableHints)
		{
			m_EnableHints = enableHints;
		}

		/// <summary>
		/// Carries only the enableHints; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(bool)) {
				return (T)(object)m_EnableHints;
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
