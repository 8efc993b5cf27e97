/*
 * Adds and removes lobby player list views, refreshes a view from two string-keyed maps of texture
 * callbacks, and reports a uint version.
 */
using System;
using System.Collections.Generic;
using Battle;
using UnityEngine;

interface ConfigurationService
{
    void AddPlayerList( LobbyPlayerListView view );
    void RemovePlayerList( LobbyPlayerListView view );
    void Refresh( Dictionary<string, Action<Texture2D>> requests, Dictionary<string, Action<Texture2D>> callbacks, LobbyPlayerListView view );
    uint GetVersion();
}
