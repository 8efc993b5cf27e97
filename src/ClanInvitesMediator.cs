using Mothership;

/// <summary>
/// Presenter of the clan screen's invitations section.
/// </summary>
internal sealed class ClanInvitesMediator : ClanSectionPresenter
{
	public override ClanSectionType SectionType()
	{
		return ClanSectionType.ClanInvites;
	}
}
