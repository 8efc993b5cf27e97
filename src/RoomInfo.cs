/*
 * Keeps a room snapshot: its name, host, active and queued member names, per-player status, string
 * properties and per-name invitation data. LoadFromHashtable overwrites the snapshot from a Photon
 * Hashtable, sorting members into active and queued lists by their index and deriving each
 * player's status. The list-based constructor and Clone build a copy with fresh collections.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class RoomInfo
{
    public string roomName;
    public string hostName;
    public List<string> activeNames = new List<string>();
    public Dictionary<string, PlayerQueueEntry.PlayerStatus> playerStates = new Dictionary<string, PlayerQueueEntry.PlayerStatus>();
    public List<string> queuedNames = new List<string>();
    public Dictionary<string, FlagCountMessage> invitations = new Dictionary<string, FlagCountMessage>();
    public Dictionary<string, string> properties = new Dictionary<string, string>();

    public RoomInfo(object data)
    {
        LoadFromHashtable(data);
    }

    /// <summary>
    /// Copies each list and dictionary into a new instance, so later changes to the source
    /// collections do not affect this object.
    /// </summary>
    public RoomInfo(string roomName, string hostName, List<string> activeNames, Dictionary<string, PlayerQueueEntry.PlayerStatus> playerStates, List<string> queuedNames, Dictionary<string, string> properties)
    {
        this.roomName = roomName;
        this.hostName = hostName;
        this.activeNames = new List<string>(activeNames);
        this.queuedNames = new List<string>(queuedNames);
        this.playerStates = new Dictionary<string, PlayerQueueEntry.PlayerStatus>(playerStates);
        this.properties = new Dictionary<string, string>(properties);
    }

    /// <summary>
    /// No invitations are passed, so the copy starts with an empty invitation map.
    /// </summary>
    internal RoomInfo Clone()
    {
        return new RoomInfo(roomName, hostName, activeNames, playerStates, queuedNames, properties);
    }

    public void LoadFromHashtable(object data)
    {
        ExitGames.Client.Photon.Hashtable table = (ExitGames.Client.Photon.Hashtable)data;
        // playerStates is not cleared here; only the entries for current member names are
        // overwritten.
        invitations.Clear();
        properties.Clear();
        roomName = (string)table[StringLookup.Lookup(1458752185)];
        hostName = (string)table[StringLookup.Lookup(1458752450)];
        ExitGames.Client.Photon.Hashtable members = (ExitGames.Client.Photon.Hashtable)table[StringLookup.Lookup(1458752180)];
        ExitGames.Client.Photon.Hashtable invited = (ExitGames.Client.Photon.Hashtable)table[StringLookup.Lookup(1458752162)];
        ExitGames.Client.Photon.Hashtable queued = (ExitGames.Client.Photon.Hashtable)table[StringLookup.Lookup(1458752144)];
        ExitGames.Client.Photon.Hashtable roomProperties = (ExitGames.Client.Photon.Hashtable)table[StringLookup.Lookup(1458752133)];
        ExitGames.Client.Photon.Hashtable roomInvitations = (ExitGames.Client.Photon.Hashtable)table[StringLookup.Lookup(1458752240)];
        ExitGames.Client.Photon.Hashtable groupStates = (ExitGames.Client.Photon.Hashtable)table[StringLookup.Lookup(1458752227)];
        // Member keys are positions: each must convert to an int from 0 to members.Count − 1, or
        // the array write throws.
        string[] active = new string[members.Count];
        string[] waiting = new string[members.Count];
        foreach (DictionaryEntry entry in members)
        {
            string name = (string)entry.Value;
            int index = System.Convert.ToInt32(entry.Key);
            // A member whose name appears among queued's values goes to waiting, and every other
            // member goes to active.
            if (queued.ContainsValue(entry.Value))
            {
                waiting[index] = name;
            }
            else
            {
                active[index] = name;
            }
            // Status starts as Ready and becomes Invited if the name is among invited's values; a
            // group state of InBattle or Queuing then overrides either.
            PlayerQueueEntry.PlayerStatus status = PlayerQueueEntry.PlayerStatus.Ready;
            if (invited.ContainsValue(name))
            {
                status = PlayerQueueEntry.PlayerStatus.Invited;
            }
            // Unboxing needs a groupStates entry for every member name, because a missing entry
            // yields null and throws.
            GroupState groupState = (GroupState)groupStates[name];
            if (groupState == GroupState.InBattle)
            {
                status = PlayerQueueEntry.PlayerStatus.InBattle;
            }
            else if (groupState == GroupState.Queuing)
            {
                status = PlayerQueueEntry.PlayerStatus.InQueue;
            }
            playerStates[name] = status;
        }
        activeNames = new List<string>();
        queuedNames = new List<string>();
        // Compacts the sparse arrays in index order: members {0:a, 1:b, 2:c} with b queued gives
        // activeNames [a, c] and queuedNames [b].
        for (int i = 0; i < members.Count; i++)
        {
            if (active[i] != null)
            {
                activeNames.Add(active[i]);
            }
            if (waiting[i] != null)
            {
                queuedNames.Add(waiting[i]);
            }
        }
        foreach (DictionaryEntry property in roomProperties)
        {
            properties.Add((string)property.Key, (string)property.Value);
        }
        foreach (DictionaryEntry invitation in roomInvitations)
        {
            ExitGames.Client.Photon.Hashtable details = (ExitGames.Client.Photon.Hashtable)invitation.Value;
            // Each invitation value is a nested Hashtable holding a boolean and a count, which are
            // combined into one FlagCountMessage keyed by name.
            bool flag = System.Convert.ToBoolean(details[StringLookup.Lookup(1458747091)]);
            int count = System.Convert.ToInt32(details[StringLookup.Lookup(1458752202)]);
            FlagCountMessage message = new FlagCountMessage(flag, count);
            invitations.Add((string)invitation.Key, message);
        }
    }
}
