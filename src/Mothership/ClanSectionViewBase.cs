using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The view of one section of the clan screen; it starts hidden and its presenter shows it. The
	/// messages that reach it go to the presenter, and the presenter's go down to every component.
	/// </summary>
	public abstract class ClanSectionViewBase : MonoBehaviour, IChainRoot, IChainListener
	{
		/// <summary>
		/// Return what section type we are.
		/// </summary>
		internal abstract ClanSectionType SectionType { get; }

		private IClanSectionController _controller;

		public void InjectController(IClanSectionController controller)
		{
			_controller = controller;
		}

		/// <summary>
		/// Clan and GUI messages reach this section's presenter.
		/// </summary>
		public void Listen(object message)
		{
			if (_controller != null)
			{
				_controller.HandleMessage(message);
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void DispatchGenericMessage(GenericComponentMessage message)
		{
			new SignalChain(transform).DeepBroadcast(message);
		}
	}
}
