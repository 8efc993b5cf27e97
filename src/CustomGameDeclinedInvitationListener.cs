/*
 * Handles the CustomGameDeclinedInvitation web-service event by reading a Hashtable from event
 * parameter 190 and taking one string from it by a looked-up key. It dispatches that string
 * wrapped in a StringHolder.
 */
using ExitGames.Client.Photon;
using Services.Web.Photon;

internal sealed class CustomGameDeclinedInvitationListener : EventRequestBase<StringHolder>, CustomGameInvitationDeclinedEvent, IAnswerHandler<StringHolder>, IDataReceiver<StringHolder>, IEventSource
{
	public CustomGameDeclinedInvitationListener()
	{
	}

	public override WebServicesEventCode GetEventCode()
	{
		return WebServicesEventCode.CustomGameDeclinedInvitation;
	}

	protected override void HandleEvent(EventData a)
	{
		Hashtable hashtable = (Hashtable)a.Parameters[190];
		// A missing key yields null here, which is wrapped and dispatched as is.
		string value = (string)hashtable[StringLookup.Lookup(1458803344)];
		StringHolder e = new StringHolder(value);
		this.Dispatch(e);
	}
}
