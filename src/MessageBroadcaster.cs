/*
 * Fans BroadcastMessage values out to subscribed listeners through one event. Broadcast calls the
 * listeners at once in the order they subscribed, and the empty default handler lets it run with
 * no listeners.
 */
using System;
using Svelto.ECS;

sealed class MessageBroadcaster
{
    public void Broadcast(BroadcastMessage message)
    {
        this.onMessage(message);
    }

    public void Subscribe(Action<BroadcastMessage> listener)
    {
        this.onMessage += listener;
    }

    public void Unsubscribe(Action<BroadcastMessage> listener)
    {
        this.onMessage -= listener;
    }

    event Action<BroadcastMessage> onMessage = delegate(BroadcastMessage message)
    {
    };

    internal struct BroadcastMessage
    {
        public string message;

        public int code;

        public int duration;
    }
}
