/*
 * Keeps a bounded queue of recent chat messages and forwards each new one to a single weakly held
 * listener. The constructor registers the instance as a message handler on the connection, so
 * incoming messages arrive through OnMessageReceived and go into Record. GetInstance lazily builds
 * a shared instance on the connection returned by ApplicationContextProvider, and Unregister
 * detaches it.
 */
using System;
using System.Collections.Generic;

internal sealed class MessageHistory : IChatListener
{
    private static MessageHistory instance;
    private readonly IChatConnection connection;
    private Svelto.DataStructures.WeakReference<IChatListener> listener;
    private readonly Queue<ResourceEntry> messages = new Queue<ResourceEntry>();

    public MessageHistory(IChatConnection chatConnection)
    {
        this.connection = chatConnection;
        this.connection.AddChatMessageHandler(this);
    }

    public static MessageHistory GetInstance()
    {
        bool flag = MessageHistory.instance == null;
        if (flag)
        {
            MessageHistory.instance = new MessageHistory(new ApplicationContextProvider().GetContext());
        }
        return MessageHistory.instance;
    }

    public void Record(ResourceEntry message)
    {
        this.messages.Enqueue(message);
        // The oldest message is dropped when the count reaches 200 after enqueuing, so the queue
        // holds at most 199; with 199 stored, a new message makes 200 and the oldest is removed.
        bool flag = (long)this.messages.Count >= 200L;
        if (flag)
        {
            this.messages.Dequeue();
        }
        bool flag2 = this.listener != null;
        if (flag2)
        {
            // Target is null once the listener has been collected, and the message is then only
            // stored.
            IChatListener target = this.listener.Target;
            if (target != null)
            {
                target.OnMessageReceived(message, this);
            }
        }
    }

    public void Unregister()
    {
        bool flag = this.connection != null;
        if (flag)
        {
            this.connection.RemoveChatMessageHandler(this);
        }
    }

    public List<ResourceEntry> Snapshot()
    {
        return new List<ResourceEntry>(this.messages);
    }

    public void OnMessageReceived(ResourceEntry message, object sender)
    {
        this.Record(message);
    }

    public void ClearListener(IChatListener chatListener)
    {
        // Warns when the caller is not the current listener, but clears the listener in every
        // case.
        bool flag = this.listener == null || this.listener.Target != chatListener;
        if (flag)
        {
            Utility.Console.LogWarning(StringLookup.Lookup(1458745057));
        }
        this.listener = null;
    }

    public void SetListener(IChatListener chatListener)
    {
        this.listener = new Svelto.DataStructures.WeakReference<IChatListener>(chatListener);
    }
}
