using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;
using System;
using ExitGames.Client.Photon;

/// <summary>
/// Immutable snapshot of a session; every field is set once in the constructor and cannot change
/// afterwards.
/// </summary>
sealed class SessionInfo
{
    public readonly string room;
    public readonly int playerCount;
    public readonly string gameVersion;
    public readonly GameModeKey gameMode;
    public readonly System.DateTime gameDate;
    public readonly NetworkConfig networkConfig;
    public readonly SessionSlotInfo slotInfo;

    public SessionInfo(string room, int playerCount, string gameVersion, GameModeKey gameMode, System.DateTime gameDate, NetworkConfig networkConfig, SessionSlotInfo slotInfo)
    {
        this.room = room;
        this.playerCount = playerCount;
        this.gameVersion = gameVersion;
        this.gameMode = gameMode;
        this.gameDate = gameDate;
        this.networkConfig = networkConfig;
        this.slotInfo = slotInfo;
    }
}
