/*
 * Handles the CustomGameConfigChanged web-service event: reads a Hashtable from event parameter
 * 181, takes two strings from it by looked-up keys, and dispatches them as a TextPair.
 */
using ExitGames.Client.Photon;
using Services.Web.Photon;

internal sealed class CustomGameConfigChangedListener : EventRequestBase<TextPair>, CustomGameConfigChangedEvent, IAnswerHandler<TextPair>, IDataReceiver<TextPair>, IEventSource
{
	public CustomGameConfigChangedListener()
	{
	}

	public override WebServicesEventCode GetEventCode()
	{
		return WebServicesEventCode.CustomGameConfigChanged;
	}

	protected override void HandleEvent(EventData a)
	{
		Hashtable hashtable = (Hashtable)a.Parameters[181];
		// A key absent from the Hashtable gives null, which the string cast passes through, so
		// TextPair can receive null members.
		string first = (string)hashtable[StringLookup.Lookup(1458803368)];
		string second = (string)hashtable[StringLookup.Lookup(1458803364)];
		TextPair e = new TextPair(first, second);
		this.Dispatch(e);
	}
}
