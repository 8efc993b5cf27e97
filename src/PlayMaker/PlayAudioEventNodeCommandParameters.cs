using System;
using Fabric;

namespace PlayMaker
{
	/// <summary>
	/// Sent by an FSM to post an audio event: its name and what to do with it.
	/// </summary>
	public class PlayAudioEventNodeCommandParameters : CommandParametersBase
	{
		private string m_EventName;
		private EventAction m_EventAction;

		public PlayAudioEventNodeCommandParameters (string eventName, EventAction eventAction)
		{
			m_EventName = eventName;
			m_EventAction = eventAction;
		}

		/// <summary>
		/// string gives the event's name and EventAction its action; any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(string)) {
				return (T)(object)m_EventName;
			} else if (typeof(T) == typeof(EventAction)) {
				return (T)(object)m_EventAction;
			}
			throw new Exception ("not implemented");
		}
	}
}
