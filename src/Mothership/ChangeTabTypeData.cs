namespace Mothership
{
	/// <summary>
	/// Data for changing the type of a tab.
	/// </summary>
	public class ChangeTabTypeData
	{
		/// <summary>
		/// The index of the tab that should have its type changed.
		/// </summary>
		public int tabIndex;

		/// <summary>
		/// The type we want the tab to become.
		/// </summary>
		public ClanSectionType typeToChangeTo;

		/// <summary>
		/// Constructs the data for changing a tab's type.
		/// </summary>
		/// <param name="tabIndex">The index of the tab that should have its type updated.</param>
		/// <param name="typeToChangeTo">The type we want the tab to become.</param>
		public ChangeTabTypeData(int tabIndex, ClanSectionType typeToChangeTo)
		{
			// No range check is made, so callers must pass an existing tab index.
			this.tabIndex = tabIndex;
			this.typeToChangeTo = typeToChangeTo;
		}
	}
}
