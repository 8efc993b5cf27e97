/// <summary>
/// Names a garage slot by two numbers: its hash and its index. Equal numbers are the same slot;
/// as text it reads "hash_index", as the slot cache file writes it.
/// </summary>
public struct UniqueSlotIdentifier : System.IEquatable<UniqueSlotIdentifier>
{
	public readonly uint hash;
	public readonly uint index;

	public UniqueSlotIdentifier(uint hash, uint index)
	{
		this.hash = hash;
		this.index = index;
	}

	public UniqueSlotIdentifier(UniqueSlotIdentifier other)
	{
		hash = other.hash;
		index = other.index;
	}

	public bool Equals(UniqueSlotIdentifier other)
	{
		return hash == other.hash && index == other.index;
	}

	public override bool Equals(object obj)
	{
		return obj is UniqueSlotIdentifier && Equals((UniqueSlotIdentifier)obj);
	}

	public override int GetHashCode()
	{
		return (int)(hash * 31 + index);
	}

	public override string ToString()
	{
		return hash + "_" + index;
	}
}
