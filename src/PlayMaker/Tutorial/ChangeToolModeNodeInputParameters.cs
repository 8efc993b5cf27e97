using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial when it switches the build tool into another mode.
	/// </summary>
	public class ChangeToolModeNodeInputParameters : CommandParametersBase
	{
		private IHudController.ReadinessState m_ToolMode;

		public ChangeToolModeNodeInputParameters (IHudController.ReadinessState toolMode)
		{
			m_ToolMode = toolMode;
		}

		/// <summary>
		/// Carries only the tool mode; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(IHudController.ReadinessState)) {
				return (T)(object)(m_ToolMode);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
