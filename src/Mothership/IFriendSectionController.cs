/*
 * Declares the friend section type and controller contract: set view, handle social, generic and
 * untyped messages, show and hide.
 */
using Robocraft.GUI;
namespace Mothership
{

	public enum FriendSectionType
	{
		FriendList,
	}

	public interface IFriendSectionController : IGenericMessageDispatcher
	{
		void SetView(FriendSectionViewBase view);
		void HandleFriendMessage(SocialMessage message);
		void HandleGenericMessage(GenericComponentMessage message);
		void HandleMessage(object message);
		void Show();
		void Hide();
	}
}
