/*
 * Configures a Photon load-balancing client over TCP with fixed connection settings and with
 * strings fetched by numeric key. It also picks the room to join when the base class asks for the
 * default room. If a RosterList passed to ForwardCommand reports IsNew, its OwnerName becomes the
 * room name; otherwise the base GetRoomName is used. Each incoming event is logged with its
 * numeric code and enum name before the base handler sees it.
 */
using System;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using LobbyServiceLayer.Photon;

internal sealed class ChatServiceImpl : ChatService2
{
    /// <summary>
    /// Stays null until ForwardCommand runs. It only affects room choice if it is set before
    /// JoinDefaultRoom.
    /// </summary>
    private RosterList info_ = null;
    #region Init

    public ChatServiceImpl() : base(ConnectionProtocol.Tcp)
    {

    }

    protected override string GetMasterServerAddress()
    {
        return StringLookup.Lookup(1458749729);
    }

    protected override string GetApplicationName()
    {
        return StringLookup.Lookup(1458761259);
    }

    protected override string GetLobbyName()
    {
        return StringLookup.Lookup(1458761234);
    }

    protected override string GetApplicationVersion()
    {
        return StringLookup.Lookup(1458747653);
    }

    protected override int GetMaxQueueLength()
    {
        return 100;
    }

    protected override int GetTimeoutMilliseconds()
    {
        return 3000;
    }

    protected override int GetChannelCount()
    {
        return 1;
    }

    protected override float GetSendInterval()
    {
        return 0f;
    }

    protected override byte GetCompressionLevel()
    {
        return 0;
    }

    protected override byte GetPriority()
    {
        return 50;
    }

    protected override int GetDisconnectTimeoutMilliseconds()
    {
        return 10000;
    }
    public void ForwardCommand(RosterList info)
    {
        info_ = info;
    }
    #endregion

    #region Private

    protected override void JoinDefaultRoom()
    {
        Utility.Console.Log(StringLookup.Lookup(1458761220));
        JoinOrCreate();
    }

    void JoinOrCreate()
    {
        string roomName;
        // The null check comes first, so a missing RosterList falls back to GetRoomName.
        if (info_ != null && info_.IsNew())
        {
            roomName = info_.OwnerName();
        }
        else
        {
            roomName = GetRoomName();
        }
        // The room is created with default RoomOptions when it does not exist yet.
        this.OpJoinOrCreateRoom(roomName, new RoomOptions(), null, null);
    }

    public override void OnEvent(EventData eventData)
    {
        // Enum.ToObject accepts codes that no LobbyEventCode member defines, so an unknown code is
        // still logged as its number.
        LobbyEventCode evCode = (LobbyEventCode)Enum.ToObject(typeof(LobbyEventCode), eventData.Code);
        Utility.Console.Log(string.Format(StringLookup.Lookup(1458761289), eventData.Code, evCode));

        base.OnEvent(eventData);
    }
    #endregion
}
