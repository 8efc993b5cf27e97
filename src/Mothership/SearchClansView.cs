namespace Mothership
{
	/// <summary>
	/// The view of the clan screen's search section, with the template of its list's rows.
	/// </summary>
	public class SearchClansView : ClanSectionViewBase
	{
		public UnityEngine.GameObject clanListItemTemplate;

		internal override ClanSectionType SectionType
		{
			get
			{
				return ClanSectionType.SearchClan;
			}
		}
	}
}
