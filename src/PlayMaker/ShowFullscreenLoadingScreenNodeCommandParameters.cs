using System;

namespace PlayMaker
{
	/// <summary>
	/// Show fullscreen loading screen node command parameters.
	/// </summary>
	public class ShowFullscreenLoadingScreenNodeCommandParameters : CommandParametersBase
	{
		public ShowFullscreenLoadingScreenNodeCommandParameters ()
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
