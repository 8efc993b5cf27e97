/// <summary>
/// Immutable holder of one custom game's settings, set once by the constructor; its parameter order
/// (key, isPrivate, score, count, rank, tier, label, slots) differs from the field order.
/// </summary>
internal sealed class CustomGameSettings
{
	public readonly int Key;

	public readonly int Rank;

	public readonly int Tier;

	public readonly int Score;

	public readonly int Count;

	public readonly bool IsPrivate;

	public readonly string Label;

	public readonly int Slots;

	public CustomGameSettings(int key, bool isPrivate, int score, int count, int rank, int tier, string label, int slots)
	{
		Key = key;
		IsPrivate = isPrivate;
		Score = score;
		Count = count;
		Rank = rank;
		Tier = tier;
		Label = label;
		Slots = slots;
	}
}
