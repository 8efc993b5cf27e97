using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Sent by the tutorial to highlight a cube category, dimming the others or not.
	/// </summary>
	public class ToggleCategoryHighlightNodeInputParameters : CommandParametersBase
	{
		private CubeCategory m_Category;
		private bool m_DimOthers;

		public ToggleCategoryHighlightNodeInputParameters (CubeCategory category, bool dimOthers)
		{
			m_Category = category;
			m_DimOthers = dimOthers;
		}

		/// <summary>
		/// Carries only the category and dimOthers; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(CubeCategory)) {
				return (T)(object)m_Category;
			} else if (typeof(T) == typeof(bool)) {
				return (T)(object)m_DimOthers;
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
