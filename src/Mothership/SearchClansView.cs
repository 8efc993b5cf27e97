namespace Mothership
{
	/// <summary>
	/// The view of the clan screen's search section.
	/// </summary>
	public class SearchClansView : ClanSectionViewBase
	{
		internal override ClanSectionType SectionType
		{
			get
			{
				return ClanSectionType.SearchClan;
			}
		}
	}
}
