/*
 * Keeps a lobby roster: an id, an owner name and an array of queue entries kept sorted and unique
 * by name. Members are added, removed, searched and counted by name, and ownership is checked
 * against the signed-in user. The refreshed flag, set only by the two-argument constructor, drives
 * both the ownership check and whether Clone copies or returns the same instance. The
 * parameterless constructor leaves the entry array null, which Count and ContainsMember treat as
 * empty.
 */
using System;
using Utility;

sealed class RosterList : ICloneable
{
	/// <summary>
	/// Uses the signed-in user's name as the lobby id and leaves the owner and entries unset.
	/// </summary>
	public RosterList()
	{
		this.refreshed = false;
		this.m_LobbyId = Authentication.User.Instance().Username;
	}

	public RosterList(string lobbyId, string owner)
	{
		this.m_LobbyId = lobbyId;
		this.m_Owner = owner;
		this.m_Participants = new PlayerQueueEntry[0];
		this.refreshed = true;
	}

	/// <summary>
	/// Returns the lobby id, not the owner field.
	/// </summary>
	public string OwnerName()
	{
		return this.m_LobbyId;
	}

	/// <summary>
	/// Returns the owner field.
	/// </summary>
	public string Name()
	{
		return this.m_Owner;
	}

	public void SetName(string value)
	{
		this.m_Owner = value;
	}

	public PlayerQueueEntry[] Entries()
	{
		return this.m_Participants;
	}

	public bool IsNew()
	{
		return this.refreshed;
	}

	public int Count()
	{
		int result;
		if (this.Entries() != null)
		{
			result = this.Entries().Length;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Ignores an entry whose name is already present, with a warning. Otherwise it grows the array
	/// by one and re-sorts it using the entries' own ordering.
	/// </summary>
	public void AddMember(PlayerQueueEntry participant)
	{
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant2 = this.Entries()[i];
			if (participant2.Name == participant.Name)
			{
				Utility.Console.LogWarning("Already has such a participant");
				return;
			}
		}
		Array.Resize<PlayerQueueEntry>(ref this.m_Participants, this.Entries().Length + 1);
		this.Entries()[this.Entries().Length - 1] = participant;
		Array.Sort<PlayerQueueEntry>(this.Entries());
	}

	public void RemoveMember(string playerId)
	{
		// Every entry with a matching name is skipped and the new array is one shorter; since
		// AddMember keeps names unique, exactly one entry goes. An unknown id leaves the roster
		// unchanged.
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant = this.Entries()[i];
			if (participant.Name == playerId)
			{
				PlayerQueueEntry[] array = new PlayerQueueEntry[this.Entries().Length - 1];
				int num = 0;
				foreach (PlayerQueueEntry participant2 in this.Entries())
				{
					if (participant2.Name != playerId)
					{
						array[num] = participant2;
						num++;
					}
				}
				this.m_Participants = array;
				break;
			}
		}
	}

	public void SetMemberState(string playerId, PlayerQueueEntry.PlayerStatus newState)
	{
		bool flag = false;
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant = this.Entries()[i];
			if (participant.Name == playerId)
			{
				participant.Status = newState;
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			// Throws when no entry has the given name.
			throw new Exception("Trying to set the state of a participant that does not exist");
		}
	}

	/// <summary>
	/// Only a refreshed roster is copied: entries are rebuilt from their name, status, party and
	/// join time and added back through AddMember. Otherwise this same instance is returned.
	/// </summary>
	public object Clone()
	{
		object result;
		if (this.IsNew())
		{
			RosterList lobbyData = new RosterList(this.OwnerName(), this.Name());
			if (this.Entries() != null)
			{
				foreach (PlayerQueueEntry participant in this.Entries())
				{
					lobbyData.AddMember(new PlayerQueueEntry(participant.Name, participant.Status, participant.Party, participant.JoinedAt));
				}
			}
			result = lobbyData;
		}
		else
		{
			result = this;
		}
		return result;
	}

	/// <summary>
	/// Throws with one message when the roster is null or empty, and another when the name is
	/// absent.
	/// </summary>
	public PlayerQueueEntry FindMember(string id)
	{
		if (this.m_Participants == null || this.m_Participants.Length == 0)
		{
			throw new Exception("No participants");
		}
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant = this.Entries()[i];
			if (participant.Name == id)
			{
				return participant;
			}
		}
		throw new Exception("Participant not found");
	}

	public bool ContainsMember(string pid)
	{
		if (this.Entries() == null)
		{
			return false;
		}
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant = this.Entries()[i];
			if (participant.Name == pid)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsOwnedByCurrentUser()
	{
		// Any roster not built by the two-argument constructor counts as owned. Otherwise the
		// owner is compared to the signed-in user's name, ignoring case under current-culture
		// rules.
		return !this.IsNew() || this.m_Owner.Equals(Authentication.User.Instance().Username, StringComparison.CurrentCultureIgnoreCase);
	}

	public string[] OtherMemberNames()
	{
		int num = 0;
		// The array is sized for all entries but one, so the signed-in user must appear exactly
		// once in the roster.
		string[] array = new string[this.Entries().Length - 1];
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant = this.Entries()[i];
			if (participant.Name != Authentication.User.Instance().Username)
			{
				array[num] = participant.Name;
				num++;
			}
		}
		return array;
	}

	/// <summary>
	/// Counts entries whose status is anything other than Inactive.
	/// </summary>
	public int CountActive()
	{
		int num = 0;
		for (int i = 0; i < this.Entries().Length; i++)
		{
			PlayerQueueEntry participant = this.Entries()[i];
			if (participant.Status != PlayerQueueEntry.PlayerStatus.Inactive)
			{
				num++;
			}
		}
		return num;
	}

	readonly string m_LobbyId;

	string m_Owner;

	PlayerQueueEntry[] m_Participants;

	bool refreshed;
}
