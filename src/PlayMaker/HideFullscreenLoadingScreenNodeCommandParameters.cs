using System;

namespace PlayMaker
{
	/// <summary>
	/// Hide fullscreen loading screen node command parameters.
	/// </summary>
	public class HideFullscreenLoadingScreenNodeCommandParameters : CommandParametersBase
	{
		public HideFullscreenLoadingScreenNodeCommandParameters ()
		{
		}

		/// <summary>
		/// Carries no input, so any parameter lookup throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			throw new Exception ("not implemented");
		}
	}
}
