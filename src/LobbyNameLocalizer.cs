/*
 * Turns a channel type into the name shown for a lobby. Public and Custom channels show the
 * caller's custom name unchanged; every other known type shows a localized string and ignores
 * customName.
 */
using System;

internal static class LobbyNameLocalizer {
    public static string GetLobbyDisplayName(string customName, ChannelType channelType) {
        switch (channelType) {
            case ChannelType.Battle: {
                return Localization.Get(StringLookup.Lookup(1458748731), true);
            }
            case ChannelType.BattleTeam: {
                return Localization.Get(StringLookup.Lookup(1458748726), true);
            }
            case ChannelType.Clan: {
                return Localization.Get(StringLookup.Lookup(1458748708), true);
            }
            case ChannelType.Platoon: {
                return Localization.Get(StringLookup.Lookup(1458748684), true);
            }
            case ChannelType.Public:
            case ChannelType.Custom: {
                return customName;
            }
            case ChannelType.CustomGame: {
                return Localization.Get(StringLookup.Lookup(1458748799), true);
            }
            // Any channel type without a case throws, with the type's name appended to a looked-up
            // message.
            default:
                throw new Exception(StringLookup.Lookup(1458748764) + channelType);
        }
    }
}
