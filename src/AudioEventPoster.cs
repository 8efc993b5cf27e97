/*
 * Posts named sound events to the Fabric event manager: each public method looks up one event
 * name, with PlayToggle choosing between two by its flag, and Post sends it as a PlaySound action.
 */
using Fabric;

internal sealed class AudioEventPoster
{
	public void PlayStart()
	{
		Post(StringLookup.Lookup(1458745089));
	}

	public void PlayStop()
	{
		Post(StringLookup.Lookup(1458745192));
	}

	public void PlayLoop()
	{
		Post(StringLookup.Lookup(1458745168));
	}

	public void PlayToggle(bool on)
	{
		string eventName;
		if (on)
		{
			eventName = StringLookup.Lookup(1458745020);
		}
		else
		{
			eventName = StringLookup.Lookup(1458744983);
		}
		Post(eventName);
	}

	private void Post(string eventName)
	{
		EventManager.Instance.PostEvent(eventName, EventAction.PlaySound);
	}
}
