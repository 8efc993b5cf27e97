/*
 * Declares the clan section and view-mode enums and the controller contract for the clan screen.
 * The controller takes a view, accepts social, generic and untyped messages, and shows or hides.
 */
using RCNetwork.Events;
using RCNetwork;
using Services.Web;
using Robocraft.GUI;
using Services;
using Simulation.Hardware;

namespace Mothership
{
	public enum ClanSectionType
	{
		YourClan,
		CreateClan,
		SearchClan,
		ClanInvites,
	}

	public enum ClanViewMode
	{
		YourClan,
		AnotherClan,
		NoClan,
	}

	/// <summary>
	/// As an IGenericMessageDispatcher, a controller can also send messages as well as receive
	/// them.
	/// </summary>
	public interface IClanSectionController : IGenericMessageDispatcher
	{
		void SetView(ClanSectionViewBase view);
		void HandleClanMessage(SocialMessage message);
		void HandleGenericMessage(GenericComponentMessage message);
		void HandleMessage(object message);
		void Show();
		void Hide();
	}
}
