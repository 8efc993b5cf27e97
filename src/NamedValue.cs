/// <summary>
/// Immutable pair of a name and a player queue status.
/// </summary>
internal struct NamedValue {
	public readonly string Name;

	public readonly PlayerQueueEntry.PlayerStatus Value;

	public NamedValue(string name, PlayerQueueEntry.PlayerStatus value) {
		Name = name;
		Value = value;
	}
}
