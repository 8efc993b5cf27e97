using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The view of a section of the friend screen. It is the chain root of the components in it,
	/// and hands the messages that reach it to its section's controller.
	/// </summary>
	public abstract class FriendSectionViewBase : MonoBehaviour, IChainRoot
	{
		private IFriendSectionController controller;

		internal abstract FriendSectionType SectionType { get; }

		public void InjectController(IFriendSectionController sectionController)
		{
			controller = sectionController;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Listen(object message)
		{
			if (controller == null)
			{
				return;
			}
			if (message is GenericComponentMessage)
			{
				controller.HandleGenericMessage((GenericComponentMessage)message);
			}
			else if (message is SocialMessage)
			{
				controller.HandleFriendMessage((SocialMessage)message);
			}
			else
			{
				controller.HandleMessage(message);
			}
		}
	}
}
