/// <summary>
/// Pairs a name with a list of friends, both fixed at construction.
/// </summary>
struct FriendListEntry
{
	public readonly System.Collections.Generic.IList<Friend> friends;

	public readonly string name;

	public FriendListEntry(string a, System.Collections.Generic.IList<Friend> b)
	{
		this.name = a;
		this.friends = b;
	}
}
