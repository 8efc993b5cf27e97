/*
 * Stores one player's name, status, party and join time as a protobuf contract with members
 * numbered 1 to 4. It sorts entries by status, highest enum value first, and breaks ties by name.
 */
using System;
using Svelto.Command;

[ProtoBuf.ProtoContractAttribute]
internal sealed class PlayerQueueEntry : global::System.IComparable
{
	[Obsolete("This is used by protobuf and should not otherwise be used")]
	public PlayerQueueEntry()
	{
	}

	public PlayerQueueEntry(string name, PlayerQueueEntry.PlayerStatus status, FlagCountMessage party, long joinedAt)
	{
		this.Name = name;
		this.Status = status;
		this.Party = party;
		this.JoinedAt = joinedAt;
	}

	[ProtoBuf.ProtoMemberAttribute(2)]
	public PlayerQueueEntry.PlayerStatus Status { get; set; }

	[ProtoBuf.ProtoMemberAttribute(3)]
	public FlagCountMessage Party { get; set; }

	[ProtoBuf.ProtoMemberAttribute(4)]
	public long JoinedAt { get; set; }

	/// <summary>
	/// Null sorts before any entry, and a non-PlayerQueueEntry throws. Negating the status
	/// comparison reverses the order: Online (5) against Invited (0) gives a positive result, which
	/// becomes -1, so Online comes first. JoinedAt plays no part in the order.
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj == null)
		{
			return 1;
		}
		if (obj.GetType() != typeof(PlayerQueueEntry))
		{
			throw new ArgumentException(StringLookup.Lookup(1458731457));
		}
		PlayerQueueEntry other = (PlayerQueueEntry)obj;
		int result = -this.Status.CompareTo(other.Status);
		if (result == 0)
		{
			return this.Name.CompareTo(other.Name);
		}
		return result;
	}

	[ProtoBuf.ProtoMemberAttribute(1)]
	public readonly string Name;

	/// <summary>
	/// The order of these members sets the sort order in CompareTo, so reordering them changes how
	/// queues sort.
	/// </summary>
	public enum PlayerStatus
	{
		Invited,
		Ready,
		InQueue,
		InBattle,
		Inactive,
		Online
	}
}
