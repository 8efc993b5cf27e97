/*
 * Static holder for session-wide state: clan member and server endpoint lookups, friends, user
 * data, the current session, the current and pending clan, and a pending progress value. Most
 * fields start null, so readers must check them before use.
 */
using System.Collections.Generic;

internal static class SessionCache {
	internal static Dictionary<string, ClanMemberEntry> itemsByKey;

	internal static ClanMemberEntry[] itemArray;

	internal static Dictionary<string, ServerEndpoint> lookupByKey;

	internal static List<Friend> friends = null;

	internal static Dictionary<string, object> userData = null;

	internal static RosterList serviceCache = new RosterList();

	internal static InviteRequestResponse currentSession = null;

	internal static SocialServiceLayer.ClanInfo currentClan = null;

	internal static SocialServiceLayer.ClanInfo pendingClan = null;

	internal static float? pendingProgress = default(float?);

	internal static TextureCache sessionState = new TextureCache();
}
