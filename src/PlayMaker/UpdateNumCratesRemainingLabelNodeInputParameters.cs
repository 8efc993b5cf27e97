using System;

namespace PlayMaker
{
	/// <summary>
	/// Sent by the crate screen's FSM with the number of crates still to open.
	/// </summary>
	public class UpdateNumCratesRemainingLabelNodeInputParameters : CommandParametersBase
	{
		private int m_NumCrates;

		public UpdateNumCratesRemainingLabelNodeInputParameters (int numCrates)
		{
			m_NumCrates = numCrates;
		}

		/// <summary>
		/// Carries only the numCrates; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(int)) {
				return (T)(object)m_NumCrates;
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
