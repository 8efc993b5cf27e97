using Mothership;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Builds the friend screen once its object arrives: the screen goes to its mediator, the friend
/// list's view is registered with the GUI components, and the friend list section's view goes to a
/// new friend list presenter; the screen starts closed.
/// </summary>
internal sealed class FriendScreenFactory : IGameObjectReceiver
{
	[Inject]
	internal IContainer Container { private get; set; }

	[Inject]
	internal FriendScreenMediator Mediator { private get; set; }

	public void ReceiveGameObject(GameObject go)
	{
		FriendScreen friendScreen = go.GetComponent<FriendScreen>();
		Mediator.SetFriendScreen(friendScreen);
		Container.Inject(new FriendListViewInitializer());
		IFriendSectionController friendList = Container.Inject(new FriendListPresenter());
		friendList.SetView(friendScreen.GetComponentInChildren<FriendListView>(true));
		friendScreen.HideMainPanel();
	}
}
