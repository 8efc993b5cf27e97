using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Social
{
	/// <summary>
	/// The notifications box on a social button (clans or friends): an alert and a number label.
	/// The messages that reach the box go to its presenter, and the presenter's broadcasts go down
	/// the box's chain.
	/// </summary>
	internal sealed class NotificationsBoxView : MonoBehaviour, IChainListener
	{
		public NotificationsBoxType notificationsBoxType;

		public GameObject alert;

		public GameObject numberLabelTemplate;

		private NotificationsBoxPresenter controller;

		public string Name { get; private set; }

		public void SetViewName(string name)
		{
			Name = name;
		}

		public void InjectController(NotificationsBoxPresenter presenter)
		{
			controller = presenter;
		}

		public void ShowAlert(bool show)
		{
			alert.SetActive(show);
		}

		public void ShowLabel(bool show)
		{
			numberLabelTemplate.SetActive(show);
		}

		public void BroadcastGenericMessage(GenericComponentMessage message)
		{
			new SignalChain(transform).DeepBroadcast(message);
		}

		public void Listen(object message)
		{
			controller.HandleMessage(message);
		}
	}
}
