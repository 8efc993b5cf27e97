/*
 * A signal base that reports the event code of each subclass as its listener count, after first
 * narrowing that code to a byte.
 */
using System.Runtime.CompilerServices;
using ChatServiceLayer.Photon;

internal abstract class ChatEventBase2<TEvent, T> : WeakActionSignal<TEvent, T> where TEvent : struct
{
	public abstract ChatEventCode GetEventCode();

	[SpecialName]
	public override int GetListenerCount()
	{
		return (byte)this.GetEventCode();
	}
}
