/*
 * Holds one string payload for components, and resets the cached roster when a platoon-disbanded
 * event names its owner. The container only stores and returns strings; other type arguments leave
 * it empty. The handler acts only on a new cached roster owned by the event's owner, swapping in
 * an empty roster, notifying listeners, then publishing a copy.
 */
using System;
using ExitGames.Client.Photon;
using Robocraft.GUI;
using SocialServiceLayer.Photon;

internal sealed class GenericDataContainer : IGenericComponentDataContainer
{
    private string _data;

    public GenericDataContainer(string data)
    {
        PackData(data);
    }

    public void PackData<T>(T data)
    {
        if (typeof(T) == typeof(string))
        {
            _data = (object)data as string;
        }
        else
        {
            _data = string.Empty;
        }
    }

    public T UnpackData<T>()
    {
        if (typeof(T) == typeof(string))
        {
            T result = (T)Convert.ChangeType(_data, typeof(T));
            return result;
        }

        // A non-string read also clears the stored string, so a later string read returns empty.
        _data = string.Empty;
        return default(T);
    }
}

internal sealed class PlatoonDisbandedHandler : PhotonEventBase3, IPlatoonListener, IEventCodeProvider, IEventSource
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonDisbanded;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string ownerName = (string)eventData.Parameters[16];
        if (SessionCache.serviceCache.IsNew() && SessionCache.serviceCache.OwnerName() == ownerName)
        {
            SessionCache.serviceCache = new RosterList();
            InvokeAll();
            GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
        }
    }
}
