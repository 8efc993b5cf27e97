/*
 * Relays ping notifications, each made of a position, a ping type and a user id, to any number of
 * subscribed listeners through one multicast event.
 */
using UnityEngine;

using Object = UnityEngine.Object;

using Simulation;

internal sealed class PingEventRelay
{
	/// <summary>
	/// Starts with an empty handler, so RaisePing with no listeners added invokes a no-op rather
	/// than a null delegate.
	/// </summary>
	private event System.Action<UnityEngine.Vector3, Simulation.PingType, int> PingEvent =
		delegate(UnityEngine.Vector3 position, Simulation.PingType type, int id) {};

	public void AddPingListener(System.Action<UnityEngine.Vector3, Simulation.PingType, int> value)
	{
		PingEvent += value;
	}

	public void RemovePingListener(System.Action<UnityEngine.Vector3, Simulation.PingType, int> value)
	{
		PingEvent -= value;
	}

	public void RaisePing(UnityEngine.Vector3 pos, Simulation.PingType type, int userID)
	{
		PingEvent(pos, type, userID);
	}
}
