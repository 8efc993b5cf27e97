using System.Collections.Generic;
using Mothership;
using Robocraft.GUI;
using Svelto.IoC;

/// <summary>
/// Base of the presenters of the clan screen's sections (create, search, your clan, invites). The
/// clan screen hands each its view and forwards to it the clan and GUI messages; a section
/// answers the messages that concern it and sends its own to the view's components.
/// </summary>
internal abstract class ClanSectionPresenter : IClanSectionController, IInitialize
{
	private ClanSectionViewBase _view;

	public abstract ClanSectionType SectionType();

	public virtual void SetView(ClanSectionViewBase view)
	{
		_view = view;
		view.InjectController(this);
	}

	/// <summary>
	/// The clan screen activates one section at a time: that section shows, the others hide.
	/// </summary>
	public void HandleClanMessage(SocialMessage message)
	{
		ClanSectionType activated;
		if (ActivatedSections.TryGetValue(message.messageDispatched, out activated))
		{
			if (activated == SectionType())
			{
				Show();
			}
			else
			{
				Hide();
			}
		}
		HandleSocialMessage(message);
	}

	private static readonly Dictionary<SocialMessageType, ClanSectionType> ActivatedSections = new Dictionary<SocialMessageType, ClanSectionType>
	{
		{ SocialMessageType.ActivateYourClanTab, ClanSectionType.YourClan },
		{ SocialMessageType.ActivateCreateClanTab, ClanSectionType.CreateClan },
		{ SocialMessageType.ActivateSearchClansTab, ClanSectionType.SearchClan },
		{ SocialMessageType.ActivateClanInvitesTab, ClanSectionType.ClanInvites },
	};

	public virtual void HandleSocialMessage(SocialMessage message)
	{
	}

	public virtual void HandleGenericMessage(GenericComponentMessage message)
	{
	}

	/// <summary>
	/// A clan message or a GUI message; anything else is ignored.
	/// </summary>
	public void HandleMessage(object message)
	{
		if (message is SocialMessage)
		{
			HandleClanMessage((SocialMessage)message);
		}
		else if (message is GenericComponentMessage)
		{
			HandleGenericMessage((GenericComponentMessage)message);
		}
	}

	/// <summary>
	/// Sends the message down to every component of the view.
	/// </summary>
	public void DispatchGenericMessage(GenericComponentMessage message)
	{
		_view.DispatchGenericMessage(message);
	}

	public void Show()
	{
		_view.Show();
	}

	public void Hide()
	{
		_view.Hide();
		OnHidden();
	}

	public virtual void OnHidden()
	{
	}

	public virtual void OnInitialize()
	{
	}

	void IInitialize.OnDependenciesInjected()
	{
		OnInitialize();
	}
}
