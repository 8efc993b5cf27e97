using Mothership;
using Robocraft.GUI;
using Svelto.IoC;
using Svelto.SignalChain;

/// <summary>
/// Base of the controllers of the friend screen's sections. The screen hands each its view; the
/// controller then hears what reaches the view and sends messages down to the view's
/// components.
/// </summary>
internal abstract class FriendSectionPresenterBase : IFriendSectionController, IInitialize
{
	private FriendSectionViewBase sectionView;

	public abstract FriendSectionType GetSectionType();

	public abstract void SetView(FriendSectionViewBase view);

	public virtual void OnInitialize()
	{
	}

	public virtual void HandleSocialMessage(SocialMessage message)
	{
	}

	public virtual void HandleGenericMessage(GenericComponentMessage message)
	{
	}

	public virtual void HandleMessage(object message)
	{
	}

	public void Show()
	{
		sectionView.Show();
	}

	public void Hide()
	{
		sectionView.Hide();
	}

	public void DispatchGenericMessage(GenericComponentMessage message)
	{
		if (sectionView != null)
		{
			new SignalChain(sectionView.transform).DeepBroadcast(message);
		}
	}

	void IFriendSectionController.SetView(FriendSectionViewBase view)
	{
		sectionView = view;
		view.InjectController(this);
		SetView(view);
	}

	void IFriendSectionController.HandleFriendMessage(SocialMessage message)
	{
		HandleSocialMessage(message);
	}

	void IInitialize.OnDependenciesInjected()
	{
		OnInitialize();
	}
}
