using System;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using LobbyServiceLayer.Photon;

/// <summary>
/// Chat connection over TCP; the overrides supply fixed connection settings to the base class.
/// </summary>
internal sealed class ChatServiceImpl : ChatService2
{
    private RosterList info_ = null;
    #region Init

    public ChatServiceImpl() : base(ConnectionProtocol.Tcp)
    {

    }

    protected override string __nca74adf8e7ce090070af5f70()
    {
        return StringLookup.Lookup(1458749729);
    }

    protected override string __n1fbada5fc34d04c26161e32d()
    {
        return StringLookup.Lookup(1458761259);
    }

    protected override string __ndc6aebef0e0ec839a1218828()
    {
        return StringLookup.Lookup(1458761234);
    }

    protected override string __nab47f51a32adae7f8466d4d4()
    {
        return StringLookup.Lookup(1458747653);
    }

    protected override int __nb407ac423f0ea8760b81f9da()
    {
        return 100;
    }

    protected override int __nb92742de40dcf5058bc8ef6e()
    {
        return 3000;
    }

    protected override int __n73aa13d1e7107ec3693d4d91()
    {
        return 1;
    }

    protected override float __n5954a775c56aada2add3add3()
    {
        return 0f;
    }

    protected override byte __ndf56a1f1797da18a8326e70e()
    {
        return 0;
    }

    protected override byte __n53ebcfce673dd79a05667f9e()
    {
        return 50;
    }

    protected override int __n85cd38505162b0d760faf808()
    {
        return 10000;
    }
    public void SetInfo(RosterList info)
    {
        info_ = info;
    }
    #endregion

    #region Private

    protected override void __na35101f4a728bbbdc51fc929()
    {
        Utility.Console.Log(StringLookup.Lookup(1458761220));
        JoinOrCreate();
    }

    /// <summary>
    /// A new roster uses its owner's name as the room name; otherwise the base class supplies the
    /// name. Both paths join or create, so repeated calls share one room.
    /// </summary>
    void JoinOrCreate()
    {
        string roomName;
        if (info_ != null && info_.IsNew())
        {
            roomName = info_.OwnerName();
        }
        else
        {
            roomName = __n824b51d82907f909a4535af6();
        }
        this.OpJoinOrCreateRoom(roomName, new RoomOptions(), null, null);
    }

    /// <summary>
    /// The event code is logged, then handed to the base class; skipping the base call would stop
    /// base event handling.
    /// </summary>
    public override void OnEvent(EventData eventData)
    {
        LobbyEventCode evCode = (LobbyEventCode)Enum.ToObject(typeof(LobbyEventCode), eventData.Code);
        Utility.Console.Log(string.Format(StringLookup.Lookup(1458761289), eventData.Code, evCode));

        base.OnEvent(eventData);
    }
    #endregion
}
