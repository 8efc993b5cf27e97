/*
 * Lists chat channels for the GUI as a single data set at index 0. Initialize copies the channels
 * in the collection into a local list, and GetCount and GetData read only that copy.
 */
using Robocraft.GUI;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ClanMemberList : BrawlInfo
{
    private ChatChannelCollection chatChannels;
    private FasterList<ChatChannel> channels = new FasterList<ChatChannel>();

    public ClanMemberList(ChatChannelCollection a)
    {
        this.chatChannels = a;
    }

    public int GetCount(int a)
    {
        // Only data set 0 exists; any other index reports zero items.
        if (a == 0)
            return this.channels.Count;
        else
            return 0;
    }

    public T GetData<T>(int a, int b)
    {
        // A negative index and an index at or past the count raise different exceptions; b is used
        // only in the exception details.
        if (a < 0)
            throw new InvalidDataIndexException(a, b, this.GetType().Name);
        if (a >= this.GetCount(0))
            throw new NoMoreDataException(a, b, this.GetType().Name);
        // The value is cast through object, so T must be ChatChannel or a type it converts to by
        // reference, or the cast throws InvalidCastException.
        return (T) (object) this.channels[a];
    }

    /// <summary>
    /// Refreshes synchronously and returns null, so there is nothing to wait on. It passes no
    /// callbacks.
    /// </summary>
    public IEnumerator Initialize()
    {
        this.Initialize((Action) null, (Action<ServiceBehaviour>) null);
        return (IEnumerator) null;
    }

    public void Initialize(Action a, Action<ServiceBehaviour> b)
    {
        // Clearing first makes each call a full re-copy, so repeated calls never duplicate
        // channels.
        this.channels.FastClear();
        IEnumerator<ChatChannel> enumerator = this.chatChannels.GetEnumerator();
        while (enumerator.MoveNext())
            this.channels.Add(enumerator.Current);
        // The error callback b is never invoked, because copying the collection has no failure
        // path here.
        if (a != null)
            a();
    }
}
