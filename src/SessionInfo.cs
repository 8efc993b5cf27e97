/*
 * Immutable description of a session: host, port, title, game mode, timestamp, network settings
 * and slot options, each stored once by the constructor.
 */
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;
using System;
using ExitGames.Client.Photon;

sealed class SessionInfo
{
    public readonly string host;
    public readonly int port;
    public readonly string title;
    public readonly GameModeKey gameMode;
    public readonly System.DateTime timestamp;
    public readonly NetworkConfig network;
    public readonly SessionSlotInfo options;

    /// <summary>
    /// No argument is checked; nulls and any port value are stored as given.
    /// </summary>
    public SessionInfo(string host, int port, string title, GameModeKey gameMode, System.DateTime timestamp, NetworkConfig network, SessionSlotInfo options)
    {
        this.host = host;
        this.port = port;
        this.title = title;
        this.gameMode = gameMode;
        this.timestamp = timestamp;
        this.network = network;
        this.options = options;
    }
}
