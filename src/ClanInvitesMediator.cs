using System.Collections;
using Mothership;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Presenter of the clan screen's invitations section: the invitations, under their headers, are
/// loaded as the section is activated; accepting one joins its clan.
/// </summary>
internal sealed class ClanInvitesMediator : ClanSectionPresenter
{
	private ItemLoaderService _invites;

	private ExpandableListDataSource _headers;

	[Inject]
	internal ServiceContext RequestFactory { private get; set; }

	[Inject]
	internal IContainer Container { private get; set; }

	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	public override ClanSectionType SectionType()
	{
		return ClanSectionType.ClanInvites;
	}

	public override void SetView(ClanSectionViewBase view)
	{
		base.SetView(view);
		_invites = new ItemLoaderService(RequestFactory);
		_headers = new ExpandableListDataSource(RequestFactory);
		Container.Inject(new ClanInvitesViewBinder()).Setup((ClanInvitesView)view, _invites, _headers);
	}

	public override void HandleSocialMessage(SocialMessage message)
	{
		if (message.messageDispatched == SocialMessageType.ActivateClanInvitesTab)
		{
			TaskRunner.Instance.Run(LoadInvites());
		}
	}

	/// <summary>
	/// The headers first, so that the invitations are listed under them.
	/// </summary>
	private IEnumerator LoadInvites()
	{
		yield return _headers.WaitForService();
		yield return _invites.WaitForService();
	}

	/// <summary>
	/// An invitation of the list, whose clan the click names, is accepted.
	/// </summary>
	public override void HandleGenericMessage(GenericComponentMessage message)
	{
		if (message.Message == MessageType.ButtonWithinListClicked && message.Originator == StringLookup.Lookup(1458706354))
		{
			LabelPair clan = new LabelPair();
			clan.aflo = message.Data.UnpackData<GenericComponentData.DataPayload>().Title;
			CommandFactory.Build<ClanTabOpenCommand>().Inject(clan).Execute();
		}
	}
}
