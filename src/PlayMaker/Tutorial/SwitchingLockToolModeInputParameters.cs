using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to lock the build tool in its select mode, or to unlock it again.
	/// </summary>
	public class SwitchingLockToolModeInputParameters : CommandParametersBase
	{
		private bool m_Lock;

		public SwitchingLockToolModeInputParameters (bool lockToolMode)
		{
			m_Lock = lockToolMode;
		}

		/// <summary>
		/// Carries only whether to lock; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(bool)) {
				return (T)(object)(m_Lock);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
