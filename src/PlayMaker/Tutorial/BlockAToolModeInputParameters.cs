using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to disable a build tool mode, or to enable it again.
	/// </summary>
	public class BlockAToolModeInputParameters : CommandParametersBase
	{
		private IHudController.ReadinessState m_ToolMode;
		private bool m_Disable;

		public BlockAToolModeInputParameters (IHudController.ReadinessState toolMode, bool disable)
		{
			m_ToolMode = toolMode;
			m_Disable = disable;
		}

		/// <summary>
		/// The tool mode, or with bool whether it is disabled; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(IHudController.ReadinessState)) {
				return (T)(object)(m_ToolMode);
			} else if (typeof(T) == typeof(bool)) {
				return (T)(object)(m_Disable);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
